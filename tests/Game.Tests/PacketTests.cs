/*
 * Serializes a team with one pet through ProtoLoader and reads it back, checking that the captain,
 * item, dice and bead codes and the single pet's code survive the round trip.
 */
using Packet;
using Xunit;

public class PacketTests
{
    [Fact]
    public void TeamRoundTripsThroughItsProtobufContract()
    {
        team sent = new team { captain = 1001, item_code = 300001, dice_code = 200001, bead_code = 400001 };
        sent.pet_list.Add(new UserPet { ComposeKey = "k1", account_sid = 7, pet_code = 500001, pet_rarity = 2, pet_level = 3 });

        team read = ProtoLoader.deserializeProtoObject<team>(ProtoLoader.serializeProtoObject(sent));

        Assert.Equal(1001, read.captain);
        Assert.Equal(300001, read.item_code);
        Assert.Equal(200001, read.dice_code);
        Assert.Equal(400001, read.bead_code);
        // Assert.Single also fails if the pet list comes back empty or with more than one entry.
        Assert.Equal(500001, Assert.Single(read.pet_list).pet_code);
    }
}
