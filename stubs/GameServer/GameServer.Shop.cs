// The stand-in game server's lobby answers: the shop (version, catalogue, purchase with gold, emerald
// or a store receipt), the gacha (machine list, draw), the paged pet and item lists, the mail (list,
// claim; gifts come in by GameServer.Social) and the farm's fields, the coin trees among them (harvest,
// unlock after a purchase). Each reply is computed from the request and the account's gold, emerald, pets, items, mail and tree dates.
using System;
using System.Collections.Generic;
using System.Linq;
using Packet;

public partial class GameServer
{
    public const int ShopVersion = 1;
    /// <summary>Hours a coin tree takes to bear again; gold of tree one at rank 1 (each rank's own in Tariffs) and emerald of tree two per harvest.</summary>
    public const int TreeHours = 8, TreeGold = 500, TreeEmerald = 1;
    /// <summary>The status the client shows as a refusal (its text "StatusCode" + code).</summary>
    public const int Refused = 0;

    static readonly long Forever = (long)(new DateTime(2100, 1, 1) - new DateTime(1970, 1, 1)).TotalMilliseconds;

    /// <summary>The catalogue: gold for emerald, a dice for gold, emeralds for cash, the third coin tree for emerald.</summary>
    public readonly List<product> Products = new List<product>
    {
        new product { product_sid = 1, product_type = (int)productConfig.PRODUCT_TYPE_EMRCPURCHASE, item_type = (int)ItemType.Gold, item_code = 600000, item_amount = 1000, currency = (int)ItemCurrency.Emerald, price = 10, identifier = "gold_1000", belong = -1, sequence = 1, limit_number = -1, status = (int)ItemStatusType.OnSale, end_date = Forever },
        new product { product_sid = 2, product_type = (int)productConfig.PRODUCT_TYPE_TELDATIA, item_type = (int)ItemType.Dice, item_code = 300002, item_amount = 1, currency = (int)ItemCurrency.Gold, price = 500, identifier = "dice_300002", belong = -1, sequence = 2, limit_number = -1, status = (int)ItemStatusType.OnSale, end_date = Forever },
        new product { product_sid = 3, product_type = (int)productConfig.PRODUCT_TYPE_CASH, item_type = (int)ItemType.Emerald, item_code = 700000, item_amount = 6, currency = (int)ItemCurrency.CashTWD, price = 30, platform_type = (int)UIShopPanel.PlatformType.GooglePlay_TW, identifier = "emerald_006", belong = -1, sequence = 3, limit_number = -1, status = (int)ItemStatusType.OnSale, end_date = Forever },
        new product { product_sid = 4, product_type = (int)productConfig.PRODUCT_TYPE_HOT, item_type = (int)ItemType.OtherProduct, item_code = 1300000 + (int)UICoinTree.TreeID.three, item_amount = 1, currency = (int)ItemCurrency.Emerald, price = 20, identifier = "coin_tree_three", belong = -1, sequence = 4, limit_number = 1, status = (int)ItemStatusType.OnSale, end_date = Forever },
    };

    /// <summary>The machines: event (the only one the tutorial lists, drawn first), emerald, gold and free, each with a pool of three pets.</summary>
    public readonly List<GashaponMachine> Machines = new List<GashaponMachine>
    {
        new GashaponMachine { machine_type = 3, machine_name = "Event", machine_code = 300001, machine_currency = 2, machine_pay_amount = 5, expiry_date = Forever, pet_code_one = "M00461001", pet_code_two = "M00771001", pet_code_three = "M00361001" },
        new GashaponMachine { machine_type = 1, machine_name = "Emerald", machine_code = 100001, machine_currency = 2, machine_pay_amount = 5, expiry_date = Forever, pet_code_one = "M00211001", pet_code_two = "M00221001", pet_code_three = "M00231001" },
        new GashaponMachine { machine_type = 2, machine_name = "Gold", machine_code = 200001, machine_currency = 1, machine_pay_amount = 300, expiry_date = Forever, pet_code_one = "M00241001", pet_code_two = "M00361001", pet_code_three = "M00411001" },
        new GashaponMachine { machine_type = 4, machine_name = "Free", machine_code = 400001, machine_currency = 4, machine_pay_amount = 0, expiry_date = Forever, pet_code_one = "M00461001", pet_code_two = "M00771001", pet_code_three = "M00211001" },
    };

    public partial class Account
    {
        /// <summary>Draws the account may take on the free machine.</summary>
        public int FreeDraws;
    }

    /// <summary>The free draws as the login and pet replies carry them: the draws left in the high half, status 1 in the low half while any are left.</summary>
    static int FreeDrawDays(Account a)
    {
        return a.FreeDraws << 16 | (a.FreeDraws > 0 ? 1 : 0);
    }

    readonly Random m_Random = new Random();
    readonly HashSet<string> m_Receipts = new HashSet<string>();
    long m_MailSid;

    /// <summary>Puts a mail carrying goods (an ItemType and an amount) in the account's box, dated in
    /// milliseconds since 1970 on the server's UTC+8 clock, as UIMail reads it.</summary>
    public message SendMail(Account account, string sender, int itemType, int amount, string content = "")
    {
        long date = (long)(DateTime.UtcNow.AddHours(8) - new DateTime(1970, 1, 1)).TotalMilliseconds;
        message mail = new message { message_sid = ++m_MailSid, message_type = 0, sender_access_id = sender, reciver_access_id = account.User.account_sid.ToString(), content = content, item_type = itemType, item_amount = amount, create_date = date };
        lock (account.Mail) account.Mail.Add(mail);
        return mail;
    }

    /// <summary>Answers the shop, gacha, mail and farm-field packets; false for a packet that is not one of them.</summary>
    bool AnswerShop(Client c, int id, byte[] body)
    {
        Account a = c.Account;
        UserData u = a.User;
        lock (a)
        switch (id)
        {
            case 1201:
                UserAskGameData ask = ProtoLoader.deserializeProtoObject<UserAskGameData>(body);
                if (ask.ask_type == 2)
                {
                    ReplyUserPetData pets = new ReplyUserPetData { header_base = Page(ask.header_base, u.user_pet.Count), attribute_data = Attribute(a) };
                    pets.user_pet.AddRange(u.user_pet.Skip(ask.header_base.begin - 1).Take(ask.header_base.end - ask.header_base.begin + 1));
                    c.Send(1203, pets);
                    return true;
                }
                if (ask.ask_type == 4)
                {
                    ReplyUserItemData items = new ReplyUserItemData { header_base = Page(ask.header_base, u.user_item.Count), attribute_data = Attribute(a) };
                    items.user_item.AddRange(u.user_item.Skip(ask.header_base.begin - 1).Take(ask.header_base.end - ask.header_base.begin + 1));
                    c.Send(1204, items);
                    return true;
                }
                return false;
            case 3011:
                c.Send(3012, new ShoppingMallVersionRes { status_code = (int)MsgCode.SUCCESS, version_id = ShopVersion });
                return true;
            case 3013:
                ProductListRes list = new ProductListRes { status_code = (int)MsgCode.SUCCESS };
                list.product.AddRange(Products);
                c.Send(3014, list);
                return true;
            case 3015:
                c.Send(3016, Purchase(c, ProtoLoader.deserializeProtoObject<ProductPurchase>(body)));
                return true;
            case 4003:
                GashaponMachineListRes machines = new GashaponMachineListRes { status_code = (int)MsgCode.SUCCESS };
                machines.gashapon_machine.AddRange(Machines);
                c.Send(4004, machines);
                return true;
            case 4001:
                c.Send(4002, Draw(a, ProtoLoader.deserializeProtoObject<GashaponRequest>(body)));
                return true;
            case 3001:
                MessageListRes mails = new MessageListRes { status_code = (int)MsgCode.SUCCESS };
                lock (a.Mail) mails.message.AddRange(a.Mail);
                c.Send(3002, mails);
                return true;
            case 3005:
                MessageAction action = ProtoLoader.deserializeProtoObject<MessageAction>(body);
                List<message> claimed;
                lock (a.Mail) claimed = a.Mail.Where(m => action.message_sid.Contains(m.message_sid)).ToList();
                if (action.message_action == 3)
                    foreach (message m in claimed)
                    {
                        Give(a, m.item_type, (int)m.item_sid, m.item_amount);
                        lock (a.Mail) a.Mail.Remove(m);
                    }
                c.Send(3006, new MessageActionRes { status_code = claimed.Count > 0 ? (int)MsgCode.SUCCESS : Refused });
                return true;
            case 4101:
                FarmingHarvestResponses harvest = new FarmingHarvestResponses();
                foreach (FarmingReq req in ProtoLoader.deserializeProtoObject<FarmingHarvestRequest>(body).farming_request)
                    harvest.farming_responses.Add(Harvest(a, req.field_code));
                c.Send(4102, harvest);
                return true;
        }
        return false;
    }

    /// <summary>A page of a list: status 2 while more follow the page's end, else 1.</summary>
    static HeaderBase Page(HeaderBase asked, int count)
    {
        return new HeaderBase { status_code = asked.end < count ? 2 : 1, begin = asked.begin, end = Math.Min(asked.end, count), sum = count };
    }

    ProductPurchaseRes Purchase(Client c, ProductPurchase request)
    {
        Account a = c.Account;
        product p = Products.FirstOrDefault(x => x.product_sid == request.product_sid);
        if (p == null || p.limit_number == 0) return new ProductPurchaseRes { status_code = Refused };
        switch ((ItemCurrency)p.currency)
        {
            case ItemCurrency.Gold:
                if (a.User.account_gold < p.price) return new ProductPurchaseRes { status_code = Refused };
                a.User.account_gold -= (int)p.price;
                break;
            case ItemCurrency.Emerald:
                if (a.User.account_emerald < p.price) return new ProductPurchaseRes { status_code = Refused };
                a.User.account_emerald -= (int)p.price;
                break;
            default:
                // A store purchase needs the store's paid receipt naming this product; a receipt
                // already taken is answered again without giving the goods twice.
                if (string.IsNullOrEmpty(request.transactions) || request.billing_data == null || !request.billing_data.Contains("\"" + p.identifier + "\""))
                    return new ProductPurchaseRes { status_code = Refused };
                lock (m_Receipts)
                    if (!m_Receipts.Add(request.transactions)) return new ProductPurchaseRes { status_code = (int)MsgCode.SUCCESS };
                break;
        }
        if (p.limit_number > 0) p.limit_number--;
        if (p.item_type == (int)ItemType.OtherProduct && p.item_code > 1300000)
            Unlock(c, (UICoinTree.TreeID)(p.item_code - 1300000));
        else
            Give(a, p.item_type, p.item_code, p.item_amount);
        return new ProductPurchaseRes { status_code = (int)MsgCode.SUCCESS };
    }

    /// <summary>Adds goods to the account: gold, emerald, a pet, or an item (dice, item, orb).</summary>
    static void Give(Account a, int itemType, int code, int amount)
    {
        UserData u = a.User;
        switch ((ItemType)itemType)
        {
            case ItemType.Gold: u.account_gold += amount; break;
            case ItemType.Emerald: u.account_emerald += amount; break;
            case ItemType.Monster: AddPet(u, code); break;
            case ItemType.Dice:
            case ItemType.Item:
            case ItemType.Orb:
                UserItem item = u.user_item.FirstOrDefault(i => i.item_code == code);
                if (item != null) item.item_amount += amount;
                else u.user_item.Add(new UserItem { ComposeKey = u.account_sid + "_" + code, account_sid = u.account_sid, item_code = code, item_type = itemType, item_amount = amount, create_date = Now() });
                break;
        }
    }

    static UserPet AddPet(UserData u, int code)
    {
        UserPet pet = u.user_pet.FirstOrDefault(p => p.pet_code == code);
        if (pet != null) { pet.cumulative_number++; return pet; }
        pet = new UserPet { ComposeKey = u.account_sid + "_" + code, account_sid = u.account_sid, pet_code = code, pet_level = 1, create_date = Now() };
        u.user_pet.Add(pet);
        return pet;
    }

    /// <summary>One pet from the machine's pool per paid entry; a machine not listed, funds or free draws short refuse the draw.</summary>
    GashaponResponses Draw(Account a, GashaponRequest request)
    {
        UserData u = a.User;
        GashaponMachine m = Machines.FirstOrDefault(x => x.machine_code == request.gashapon_status);
        int cost = m == null ? 0 : m.machine_pay_amount * request.gashapon_request.Count;
        if (m == null || request.gashapon_request.Count == 0
            || (m.machine_currency == 1 && u.account_gold < cost) || (m.machine_currency == 2 && u.account_emerald < cost)
            || (m.machine_currency == 4 && a.FreeDraws < request.gashapon_request.Count))
            return new GashaponResponses { status_code = Refused, new_tutorial_phase = -1 };
        if (m.machine_currency == 1) u.account_gold -= cost;
        if (m.machine_currency == 2) u.account_emerald -= cost;
        if (m.machine_currency == 4) a.FreeDraws -= request.gashapon_request.Count;
        string[] pool = { m.pet_code_one, m.pet_code_two, m.pet_code_three };
        GashaponResponses res = new GashaponResponses { status_code = (int)MsgCode.SUCCESS, new_tutorial_phase = GachaTutorialDrawn(u) };
        for (int i = 0; i < request.gashapon_request.Count; i++)
        {
            int code = IDConverter.GetNumericID(pool[m_Random.Next(pool.Length)]);
            res.gashapon_responses.Add(new GashaponRes { serial_number = i + 1, gashapon_status = m.machine_code, gashapon_code = code, gashapon_pet = AddPet(u, code) });
        }
        if (res.new_tutorial_phase != -1) u.first_gashapon_pet = res.gashapon_responses[0].gashapon_code;
        return res;
    }

    /// <summary>The fruit of each coin tree: gold on tree one, emerald on the others.</summary>
    static UICoinTree.TreeType Fruit(UICoinTree.TreeID tree)
    {
        return tree == UICoinTree.TreeID.one ? UICoinTree.TreeType.Coin : UICoinTree.TreeType.Diamond;
    }

    static long TreeDate(DateTime serverTime)
    {
        return long.Parse(serverTime.ToString("yyyyMMddHHmmss"));
    }

    /// <summary>Sets a tree's next date on the account (server time, UTC+8) and its fruit; field_status gates the fruits of unlocked trees.</summary>
    public static void SetTree(Account a, UICoinTree.TreeID tree, DateTime utc)
    {
        UserFarming f = a.User.farming_data;
        long date = TreeDate(utc.AddHours(8));
        int fruit = (int)Fruit(tree);
        switch (tree)
        {
            case UICoinTree.TreeID.one: f.one_end_date = date; f.one_fruit_status = fruit; break;
            case UICoinTree.TreeID.two: f.two_end_date = date; f.two_fruit_status = fruit; break;
            case UICoinTree.TreeID.three: f.three_end_date = date; f.three_fruit_status = fruit; break;
        }
        f.field_status |= (int)tree | fruit;
    }

    static long TreeEnd(UserFarming f, UICoinTree.TreeID tree)
    {
        return tree == UICoinTree.TreeID.one ? f.one_end_date : tree == UICoinTree.TreeID.two ? f.two_end_date : tree == UICoinTree.TreeID.three ? f.three_end_date : 0;
    }

    /// <summary>A harvest of an unlocked tree whose date has passed: its fruit, and the next date; before the date, refused.</summary>
    FarmingRes Harvest(Account a, int field)
    {
        UICoinTree.TreeID tree = (UICoinTree.TreeID)field;
        long end = TreeEnd(a.User.farming_data, tree);
        if (end == 0 || end > TreeDate(DateTime.UtcNow.AddHours(8)))
            return new FarmingRes { status_code = Refused, field_code = field, next_end_date = end, attribute_data = Attribute(a) };
        if (tree == UICoinTree.TreeID.one) a.User.account_gold += Tariff(a).gold_farm;
        else a.User.account_emerald += TreeEmerald;
        SetTree(a, tree, DateTime.UtcNow.AddHours(TreeHours));
        return new FarmingRes { status_code = (int)MsgCode.SUCCESS, field_code = field, next_end_date = TreeEnd(a.User.farming_data, tree), attribute_data = Attribute(a) };
    }

    /// <summary>Unlocks a tree bought in the shop, ready at once, and tells the client (4104).</summary>
    void Unlock(Client c, UICoinTree.TreeID tree)
    {
        SetTree(c.Account, tree, DateTime.UtcNow);
        c.Send(4104, new FarmingFieldUnlockResponses { status_code = (int)MsgCode.SUCCESS, tree_number = (int)tree, tree_type = (int)Fruit(tree), target_date = TreeEnd(c.Account.User.farming_data, tree) });
    }
}
