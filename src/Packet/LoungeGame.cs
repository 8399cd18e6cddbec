using ProtoBuf;

namespace Packet
{
}
