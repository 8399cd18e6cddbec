/*
 * Converts between numeric IDs, whose value divided by 100000 picks a category, and prefixed
 * string IDs for heroes, monsters, dice, items, orbs, crops, gold, emeralds, stages and other
 * kinds. GetStringID dispatches on that quotient and GetNumericID on the string's first character.
 * Each category pair reads fixed digit positions, so hero, monster, dice, item, orb, crop and
 * stage IDs round-trip. Product, box and "X" strings convert one way only, and gold and emerald
 * strings map back to a fixed base value. Unknown letters give 0 and unknown quotients give an
 * empty string.
 */
using UnityEngine;

public class IDConverter 
{
    /* ---------- 轉換器 ---------- */
    // 數字ID 轉換成 文字ID
    public static string GetStringID(int _NumericID)
    {
        // Integer division takes the category: 100305 gives 1 (hero), 1102005 gives 11 (stage),
        // and 1600007 gives 16 (box).
        int _Prefix = _NumericID / 100000;
        switch (_Prefix)
        {
            case 1:
                return GetHeroStringID(_NumericID);
            case 2:
                return GetMonsterStringID(_NumericID);
            case 3:
                return GetDiceStringID(_NumericID);
            case 4:
                return GetItemStringID(_NumericID);
            case 5:
                return GetOrbStringID(_NumericID);
            case 6:
                return GetGoldStringID(_NumericID);
            case 7:
                return GetEmeraldStringID(_NumericID);
            case 8:
                return GetCropStringID(_NumericID);
            case 11:
                return GetStageStringID(_NumericID);
            case 13:
                return GetOtherStringID(_NumericID);
            case 14:
                return GetProductStringID(_NumericID);
            case 16:
                return GetBoxStringID(_NumericID);
            default:
                return string.Empty;
        }
    }
    // 文字ID 轉換成 數字ID
    public static int GetNumericID(string _StringID)
    {
        // Stage strings start with a digit, so a leading '0' or '1' is read as a chapter; an 'S'
        // prefix is stripped before the same parse.
        char _Headword = _StringID[0];
        switch (_Headword)
        {
            case '0':
                return GetStageNumericID(_StringID);
            case '1':
                return GetStageNumericID(_StringID);
            case 'C':
                return GetCropNumericID(_StringID);
            case 'D':
                return GetDiceNumericID(_StringID);
            case 'E':
                return 700000;
            case 'F':
                return 0;
            case 'G':
                return 600000;
            case 'H':
                return GetHeroNumericID(_StringID);
            case 'I':
                return GetItemNumericID(_StringID);
            case 'J':
                return 0;
            case 'K':
                return 0;
            case 'L':
                return 0;
            case 'M':
                return GetMonsterNumericID(_StringID);
            case 'N':
                return 0;
            case 'O':
                return GetOrbNumericID(_StringID);
            case 'P':
                return 0;
            case 'Q':
                return 0;
            case 'R':
                return 0;
            case 'S':
                return GetStageNumericID(_StringID.Substring(1));
            case 'T':
                return 0;
            default:
                return 0;
        }
    }

    private static string GetOtherStringID(int _OtherNumricID)
    {
        // Subtracts the category base, for example 1300012 becomes "X00012".
        return "X" + (_OtherNumricID - 1300000).ToString("00000");
    }
    private static string GetProductStringID(int _ProductNumricID)
    {
        // Keeps only the last three digits, for example 1400123 gives "Product123".
        return "Product" + (_ProductNumricID % 1000).ToString("000");
    }
    private static string GetBoxStringID(int _BoxNumricID)
    {
        return "Box" + (_BoxNumricID % 1000).ToString("000");
    }

    private static int GetHeroNumericID(string _HeroStringID)
    {
        // The layout is "H", four name digits, "10", then two rarity digits. For "H00031005" the
        // name is "003" and the rarity "05", giving 100000 + 300 + 5 = 100305; the first name
        // digit and the "10" are skipped.
        string _Name = _HeroStringID.Substring(2, 3);
        string _Rare = _HeroStringID.Substring(7, 2);
        return 100000 + int.Parse(_Name) * 100 + int.Parse(_Rare);
    }
    private static string GetHeroStringID(int _HeroNumricID)
    {
        // Worked example: 100305 / 100 = 1003, minus 1000 = 3, formatted as "0003"; 100305 % 100 =
        // 5, formatted as "05"; the result is "H00031005".
        return "H" + (_HeroNumricID / 100 - 1000).ToString("0000") + "10" + (_HeroNumricID % 100).ToString("00");
    }

    private static int GetMonsterNumericID(string _MonsterStringID)
    {
        // For "M00121003", characters 1 to 4 ("0012") give 120, and the ninth character '3' adds
        // 3, so the result is 200123; the "100" in between is ignored.
        string _Name = _MonsterStringID.Substring(1, 4);
        return 200000 + int.Parse(_Name) * 10 + int.Parse("0" + _MonsterStringID[8]);
    }
    private static string GetMonsterStringID(int _MonsterNumericID)
    {
        // For 200123 it keeps digits 1 to 4 ("0012"), inserts "100" and appends the last digit,
        // giving "M00121003".
        return "M" + _MonsterNumericID.ToString().Substring(1, 4) + "100" + _MonsterNumericID.ToString()[5];
    }

    private static int GetDiceNumericID(string _DiceStringID)
    {
        // Reads five digits after the 'D', so "D00045" gives 300045.
        _DiceStringID = _DiceStringID.Substring(1, 5);
        return 300000 + int.Parse(_DiceStringID);
    }
    private static string GetDiceStringID(int _DiceNumericID)
    {
        // Drops the leading category digit, so 300045 becomes "D00045". Item, orb, crop, gold and
        // emerald strings follow the same pattern.
        return "D" + _DiceNumericID.ToString().Substring(1);
    }

    private static int GetItemNumericID(string _ItemStringID)
    {
        // An empty string and the numeric ID 0 map to each other as "no item".
        if (string.IsNullOrEmpty(_ItemStringID)) { return 0; };
        _ItemStringID = _ItemStringID.Substring(1);
        return 400000 + int.Parse(_ItemStringID);
    }
    private static string GetItemStringID(int _ItemNumericID)
    {
        if (_ItemNumericID == 0) { return string.Empty; };
        return "I" + _ItemNumericID.ToString().Substring(1);
    }

    private static int GetOrbNumericID(string _OrbStringID)
    {
        _OrbStringID = _OrbStringID.Substring(1);
        return 500000 + int.Parse(_OrbStringID);
    }
    private static string GetOrbStringID(int _OrbNumericID)
    {
        return "O" + _OrbNumericID.ToString().Substring(1);
    }

    private static int GetCropNumericID(string _CropStringID)
    {
        _CropStringID = _CropStringID.Substring(1);
        return 800000 + int.Parse(_CropStringID);
    }
    private static string GetCropStringID(int _CropNumericID)
    {
        return "C" + _CropNumericID.ToString().Substring(1);
    }

    private static string GetGoldStringID(int _GoldNumericID)
    {
        return "G" + _GoldNumericID.ToString().Substring(1);
    }
    private static string GetEmeraldStringID(int _EmeraldNumericID)
    {
        return "E" + _EmeraldNumericID.ToString().Substring(1);
    }

    private static int GetStageNumericID(string _StageStringID)
    {
        // Reads the four-digit "CCSS" form: "0205" is chapter 2, stage 5, giving 1100000 + 2000 +
        // 5 = 1102005.
        int _Chapter = int.Parse(_StageStringID.Substring(0, 2));
        int _Stage = int.Parse(_StageStringID.Substring(2, 2));
        return 1100000 + _Chapter * 1000 + _Stage;
    }
    private static string GetStageStringID(int _StageNumericID)
    {
        string _Temp = _StageNumericID.ToString();
        // 1102005 as text is "1102005"; characters 2 to 3 give "02" and 5 to 6 give "05", so the
        // result is "0205". Character 4 is dropped, so the stage must stay under 100.
        return _Temp.Substring(2, 2) + _Temp.Substring(5, 2);
    }
}
