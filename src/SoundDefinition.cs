/*The sound format must be .ogg*/

/*BGM part*/
//BGM in battle
public enum BattleMusicList
{
	/// <summary>
	/// NONE is -1, so the first real track is 0 and every later value follows from its position.
	/// </summary>
	BGM_B_NONE = -1,
	BGM_B_01,
	BGM_B_02,
	BGM_B_03,
	BGM_B_04,
	/// <summary>
	/// These F_ names still belong to the battle list; their values come from position, not from
	/// the prefix.
	/// </summary>
	BGM_F_04A,
	BGM_F_04B,
	BGM_F_06,
	/// <summary>
	/// BGM_B_MAX equals the number of battle tracks (7), so new tracks go above it to keep it a
	/// count.
	/// </summary>
	BGM_B_MAX,
};

//BGM in maps
public enum FlowMusicList
{
/// <summary>
/// NONE is -1, so BGM_F_02 is 0; BGM_F_MAX below is 4, the count of map tracks.
/// </summary>
BGM_F_NONE = -1,
BGM_F_02,
BGM_F_03,
BGM_F_05,
BGM_F_07,
BGM_F_MAX,
};
/*----------------------------------------------------------*/


/*voice part*/
//a list of voices in battle
public enum VoiceList
{
	/// <summary>
	/// Values are positional from 0; inserting an entry in the middle shifts every voice after it.
	/// </summary>
	VOICE_NONE = -1,
	H0001_v_01,/*Hero0001*/
	H0001_v_02,/*Hero0001*/
	H0001_v_03,/*Hero0001*/
	H0001_v_04,/*Hero0001*/
	H0001_v_05,/*Hero0001*/
	H0001_v_06,/*Hero0001*/
	H0001_v_07,/*Hero0001*/
	H0002_v_01,/*Hero0002*/
	H0002_v_02,/*Hero0002*/
	H0002_v_03,/*Hero0002*/
	H0002_v_04,/*Hero0002*/
	H0002_v_05,/*Hero0002*/
	H0002_v_06,/*Hero0002*/
	H0002_v_07,/*Hero0002*/
	H0003_v_01,/*Hero0003*/
	H0003_v_02,/*Hero0003*/
	H0003_v_03,/*Hero0003*/
	H0003_v_04,/*Hero0003*/
	H0003_v_05,/*Hero0003*/
	H0003_v_06,/*Hero0003*/
	H0003_v_07,/*Hero0003*/
	H0004_v_01,/*Hero0004*/
	H0004_v_02,/*Hero0004*/
	H0004_v_03,/*Hero0004*/
	H0004_v_04,/*Hero0004*/
	H0004_v_05,/*Hero0004*/
	H0004_v_06,/*Hero0004*/
	H0004_v_07,/*Hero0004*/
	H0005_v_01,/*Hero0005*/
	H0005_v_02,/*Hero0005*/
	H0005_v_03,/*Hero0005*/
	H0005_v_04,/*Hero0005*/
	H0005_v_05,/*Hero0005*/
	H0005_v_06,/*Hero0005*/
	H0005_v_07,/*Hero0005*/
	H0006_v_01,/*Hero0006*/
	H0006_v_02,/*Hero0006*/
	H0006_v_03,/*Hero0006*/
	H0006_v_04,/*Hero0006*/
	H0006_v_05,/*Hero0006*/
	H0006_v_06,/*Hero0006*/
	H0006_v_07,/*Hero0006*/
	H0007_v_01,/*Hero0007*/
	H0007_v_02,/*Hero0007*/
	H0007_v_03,/*Hero0007*/
	H0007_v_04,/*Hero0007*/
	H0007_v_05,/*Hero0007*/
	H0007_v_06,/*Hero0007*/
	H0007_v_07,/*Hero0007*/
	H0008_v_01,/*Hero0008*/
	H0008_v_02,/*Hero0008*/
	H0008_v_03,/*Hero0008*/
	H0008_v_04,/*Hero0008*/
	H0008_v_05,/*Hero0008*/
	H0008_v_06,/*Hero0008*/
	H0008_v_07,/*Hero0008*/
	M0001_v_01,/*Monster0001*/
	M0001_v_02,/*Monster0001*/
	M0001_v_03,/*Monster0001*/
	M0001_v_04,/*Monster0001*/
	M0002_v_01,/*Monster0002*/
	M0002_v_02,/*Monster0002*/
	M0002_v_03,/*Monster0002*/
	M0002_v_04,/*Monster0002*/
	M0005_v_01,/*Monster0005*/
	M0005_v_02,/*Monster0005*/
	M0005_v_03,/*Monster0005*/
	M0005_v_04,/*Monster0005*/
	M0010_v_01,/*Monster0010*/
	M0010_v_02,/*Monster0010*/
	M0010_v_03,/*Monster0010*/
	M0010_v_04,/*Monster0010*/
	M0011_v_01,/*Monster0011*/
	M0011_v_02,/*Monster0011*/
	M0011_v_03,/*Monster0011*/
	M0011_v_04,/*Monster0011*/
	M0014_v_01,/*Monster0014*/
	M0014_v_02,/*Monster0014*/
	M0014_v_03,/*Monster0014*/
	M0014_v_04,/*Monster0014*/
	M0020_v_01,/*Monster0020*/
	M0020_v_02,/*Monster0020*/
	M0020_v_03,/*Monster0020*/
	M0020_v_04,/*Monster0020*/
	M0028_v_01,/*Monster0028*/
	M0028_v_02,/*Monster0028*/
	M0028_v_03,/*Monster0028*/
	M0028_v_04,/*Monster0028*/
	M0029_v_01,/*Monster0029*/
	M0029_v_02,/*Monster0029*/
	M0029_v_03,/*Monster0029*/
	M0029_v_04,/*Monster0029*/
	M0032_v_01,/*Monster0032*/
	M0032_v_02,/*Monster0032*/
	M0032_v_03,/*Monster0032*/
	M0032_v_04,/*Monster0032*/
	M0039_v_01,/*Monster0039*/
	M0040_v_01,/*Monster0040*/
	M0040_v_02,/*Monster0040*/
	M0040_v_03,/*Monster0040*/
	M0040_v_04,/*Monster0040*/
	M0043_v_01,/*Monster0043*/
	M0047_v_01,/*Monster0047*/
	M0049_v_01,/*Monster0049*/
	M0051_v_01,/*Monster0051*/
	M0051_v_02,/*Monster0051*/
	M0051_v_03,/*Monster0051*/
	M0051_v_04,/*Monster0051*/
	M0054_v_01,/*Monster0054*/
	M0055_v_01,/*Monster0055*/
	M0055_v_02,/*Monster0055*/
	M0055_v_03,/*Monster0055*/
	M0055_v_04,/*Monster0055*/
	M0056_v_01,/*Monster0056*/
	M0057_v_01,/*Monster0057*/
	M0058_v_01,/*Monster0058*/
	M0059_v_01,/*Monster0059*/
	M0060_v_01,/*Monster0060*/
	M0062_v_01,/*Monster0062*/
	M0072_v_01,/*Monster0072*/
	M0072_v_02,/*Monster0072*/
	M0072_v_03,/*Monster0072*/
	M0072_v_04,/*Monster0072*/
	M0074_v_01,/*Monster0074*/
	M0074_v_02,/*Monster0074*/
	M0074_v_03,/*Monster0074*/
	M0074_v_04,/*Monster0074*/
	M0079_v_01,/*Monster0079*/
	M0079_v_02,/*Monster0079*/
	M0079_v_03,/*Monster0079*/
	M0079_v_04,/*Monster0079*/
	M0080_v_01,/*Monster0080*/
	M0080_v_02,/*Monster0080*/
	M0080_v_03,/*Monster0080*/
	M0080_v_04,/*Monster0080*/
	M0087_v_01,/*Monster0087*/
	M0090_v_01,/*Monster0090*/
	M0090_v_02,/*Monster0090*/
	M0090_v_03,/*Monster0090*/
	M0090_v_04,/*Monster0090*/
	M0091_v_01,/*Monster0091*/
	M0092_v_01,/*Monster0092*/
	M0094_v_01,/*Monster0094*/
	M0095_v_01,/*Monster0095*/
	M0095_v_02,/*Monster0095*/
	M0095_v_03,/*Monster0095*/
	M0095_v_04,/*Monster0095*/
	/// <summary>
	/// VOICE_MAX equals the number of voice entries, so it only stays a count if it remains last.
	/// </summary>
	VOICE_MAX,
};
/*----------------------------------------------------------*/


/*SE part*/
//the list of SE in battle
public enum BattleSEList
{
	/// <summary>
	/// SE_B_001 is 0, so each SE_B value is one less than its name number (SE_B_124 is 123).
	/// </summary>
	SE_NONE = -1,/*not define SE yet.*/
	SE_B_001,
	SE_B_002,
	SE_B_003,
	SE_B_004,
	SE_B_005,
	SE_B_006,
	SE_B_007,
	SE_B_008,
	SE_B_009,
	SE_B_010,
	SE_B_011,
	SE_B_012,
	SE_B_013,
	SE_B_014,
	SE_B_015,
	SE_B_016,
	SE_B_017,
	SE_B_018,
	SE_B_019,
	SE_B_020,
	SE_B_021,
	SE_B_022,
	SE_B_023,
	SE_B_024,
	SE_B_025,
	SE_B_026,
	SE_B_027,
	SE_B_028,
	SE_B_029,
	SE_B_030,
	SE_B_031,
	SE_B_032,
	SE_B_033,
	SE_B_034,
	SE_B_035,
	SE_B_036,
	SE_B_037,
	SE_B_038,
	SE_B_039,
	SE_B_040,
	SE_B_041,
	SE_B_042,
	SE_B_043,
	SE_B_044,
	SE_B_045,
	SE_B_046,
	SE_B_047,
	SE_B_048,
	SE_B_049,
	SE_B_050,
	SE_B_051,
	SE_B_052,
	SE_B_053,
	SE_B_054,
	SE_B_055,
	SE_B_056,
	SE_B_057,
	SE_B_058,
	SE_B_059,
	SE_B_060,
	SE_B_061,
	SE_B_062,
	SE_B_063,
	SE_B_064,
	SE_B_065,
	SE_B_066,
	SE_B_067,
	SE_B_068,
	SE_B_069,
	SE_B_070,
	SE_B_071,
	SE_B_072,
	SE_B_073,
	SE_B_074,
	SE_B_075,
	SE_B_076,
	SE_B_077,
	SE_B_078,
	SE_B_079,
	SE_B_080,
	SE_B_081,
	SE_B_082,
	SE_B_083,
	SE_B_084,
	SE_B_085,
	SE_B_086,
	SE_B_087,
	SE_B_088,
	SE_B_089,
	SE_B_090,
	SE_B_091,
	SE_B_092,
	SE_B_093,
	SE_B_094,
	SE_B_095,
	SE_B_096,
	SE_B_097,
	SE_B_098,
	SE_B_099,
	SE_B_100,
	SE_B_101,
	SE_B_102,
	SE_B_103,
	SE_B_104,
	SE_B_105,
	SE_B_106,
	SE_B_107,
	SE_B_108,
	SE_B_109,
	SE_B_110,
	SE_B_111,
	SE_B_112,
	SE_B_113,
	SE_B_114,
	SE_B_115,
	SE_B_116,
	SE_B_117,
	SE_B_118,
	SE_B_119,
	SE_B_120,
	SE_B_121,
	SE_B_122,
	SE_B_123,
	SE_B_124,
	/// <summary>
	/// These SE_F entries continue from 124, so SE_F_012 here is 124 while FlowSEList.SE_F_012 is
	/// 11; the two lists never share values.
	/// </summary>
	SE_F_012,
	SE_F_013,
	SE_F_015,
	SE_F_016,
	SE_F_017,
	SE_F_018,
	SE_F_026,
	SE_F_043,
	SE_F_044,
	SE_F_045,
	SE_F_046,
	SE_F_047,
	/// <summary>
	/// SE_F_021 and SE_F_022 come after SE_F_047, so position, not the number in the name, sets
	/// their values.
	/// </summary>
	SE_F_021,
	SE_F_022,
	SE_F_050,
	SE_F_051,
	SE_F_052,
	/// <summary>
	/// SE_MAX is 141: 124 SE_B entries plus 17 SE_F entries.
	/// </summary>
	SE_MAX,
};

//The list of SE in maps
public enum FlowSEList
{
	/// <summary>
	/// SE_F_001 is 0, so up to SE_F_036 (35) each value is one less than its name number.
	/// </summary>
	SE_NONE = -1,/*not define SE yet.*/
	SE_F_001,
	SE_F_002,
	SE_F_003,
	SE_F_004,
	SE_F_005,
	SE_F_006,
	SE_F_007,
	SE_F_008,
	SE_F_009,
	SE_F_010,
	SE_F_011,
	SE_F_012,
	SE_F_013,
	SE_F_014,
	SE_F_015,
	SE_F_016,
	SE_F_017,
	SE_F_018,
	SE_F_019,
	SE_F_020,
	SE_F_021,
	SE_F_022,
	SE_F_023,
	SE_F_024,
	SE_F_025,
	SE_F_026,
	SE_F_027,
	SE_F_028,
	SE_F_029,
	SE_F_030,
	SE_F_031,
	SE_F_032,
	SE_F_033,
	SE_F_034,
	SE_F_035,
	SE_F_036,
	/// <summary>
	/// SE_B_029 takes 36 here, so from SE_F_037 on each value equals its name number (SE_F_037 is
	/// 37).
	/// </summary>
	SE_B_029,
	SE_F_037,
	SE_F_038,
	SE_F_039,
	SE_F_040,
	SE_F_041,
	SE_F_042,
	SE_F_043,
	SE_F_044,
	SE_F_045,
	SE_F_046,
	SE_F_047,
	SE_F_048,
	SE_F_049,
	SE_F_050,
	SE_F_051,
	SE_F_052,
	/// <summary>
	/// SE_MAX is 53, the count of entries including SE_B_029.
	/// </summary>
	SE_MAX,
};
/*----------------------------------------------------------*/
