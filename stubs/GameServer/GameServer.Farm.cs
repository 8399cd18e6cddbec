// The stand-in game server's answers for the farm: the harvest of its fields (4101 → 4102). A field is
// unlocked when its code's bit is set in the account's farming field_status; a harvest is granted for
// an unlocked field whose end date (the request's, a UTC file time) has come, and the field's next end
// date (yyyyMMddHHmmss, UTC+8, as the server's dates are) is a grow period later.
using System;
using Packet;

public partial class GameServer
{
    /// <summary>How long a field grows again after a harvest.</summary>
    public const int FarmGrowSeconds = 3600;

    void HarvestFarm(Client c, FarmingHarvestRequest request)
    {
        FarmingHarvestResponses reply = new FarmingHarvestResponses();
        lock (m_Accounts)
        {
            UserFarming farm = c.Account.User.farming_data;
            foreach (FarmingReq req in request.farming_request)
            {
                bool due = (farm.field_status & req.field_code) != 0 && DateTime.FromFileTimeUtc(req.end_date) <= DateTime.UtcNow;
                long next = long.Parse(DateTime.UtcNow.AddHours(8).AddSeconds(FarmGrowSeconds).ToString("yyyyMMddHHmmss"));
                if (due)
                    switch (req.field_code)
                    {
                        case 1: farm.one_end_date = next; break;
                        case 2: farm.two_end_date = next; break;
                        case 4: farm.three_end_date = next; break;
                        case 8: farm.four_end_date = next; break;
                        case 16: farm.five_end_date = next; break;
                    }
                reply.farming_responses.Add(new FarmingRes
                {
                    status_code = due ? (int)Constants.StatusCode.Success : (int)Constants.StatusCode.Failure,
                    field_code = req.field_code, next_end_date = due ? next : 0, attribute_data = Attribute(c.Account),
                });
            }
        }
        c.Send(4102, reply);
    }
}
