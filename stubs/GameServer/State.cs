// Stand-in for the game's server: the in-memory state (users and their horses, jockeys, items, gear, mail, friends, messages, races, auction).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class Horse
	{
		public int ID;
		public int WorldID;
		public int OwnerID;
		public int Type;
		public bool Renamed = true;
		public string Name = string.Empty;
		public int Sex;
		public string[][] Pedigree = { new string[2], new string[4], new string[8], new string[16] };
		public int Color = 1;
		public int[] Mark = { 0, 0, 0, 0, 0 };
		public int Growth = 2;
		public int Track = 1;
		public int Distance = 2;
		public int RunType = 1;
		public float Speed, Stamina, Start, Turn, Gut, Boost;
		public int Status = E.CanTrain;
		public int Condition = 3;
		public int Tiredness;
		public int RaceSpan = 30;
		public int MaxRaceSpan = 30;
		public int BreedUsed;
		public int BreedLimit;
		public float BreedProgress;
		public int SkillFact, SkillFactA, SkillFactB;
		public List<int> Skill = new List<int>();
		public List<int> Title = new List<int>();
		public Dictionary<int, int> Accessory = new Dictionary<int, int>();
		public int[] RaceRecord = { 0, 0, 0, 0 };
		public List<int> G1 = new List<int>(), G2 = new List<int>(), G3 = new List<int>(), NewWins = new List<int>(), OpenWins = new List<int>();
		public int PrizeMoney;
		public string Comment = string.Empty;
		public int Overall;
		public int StartTime, EndTime;

		/// <summary>
		/// Race horses carry stat values (20..120); foals and breed horses carry ranks (1..6), as HorseData.GetRank reads them.
		/// </summary>
		public float OverallValue
		{
			get { return (Speed + Stamina) / 4f + (Start + Turn + Gut + Boost) / 8f; }
		}

		public static int RankOf(float value)
		{
			if (value <= 59) return 1;
			if (value <= 73) return 2;
			if (value <= 87) return 3;
			if (value <= 101) return 4;
			if (value <= 115) return 5;
			return 6;
		}

		public JObject ToJson(State state)
		{
			UserState owner = state.UserByID(OwnerID);
			JObject acc = new JObject();
			foreach (var p in Accessory)
			{
				acc[p.Key.ToString()] = p.Value.ToString();
			}
			JObject chart = new JObject();
			int[] points = Growth == 1 ? new[] { 90, 100, 85, 70 } : Growth == 3 ? new[] { 60, 80, 95, 100 } : new[] { 75, 100, 90, 80 };
			for (int i = 0; i < points.Length; i++)
			{
				chart[(i + 2).ToString()] = points[i].ToString();
			}
			return new JObject
			{
				["horseID"] = ID,
				["hWorldID"] = WorldID,
				["hOwner"] = owner == null ? string.Empty : owner.Name,
				["hType"] = Type,
				["hRename"] = Renamed ? 0 : 1,
				["hName"] = Name,
				["hSex"] = Sex,
				["hPedigree"] = new JArray(Pedigree.Select(gen => new JArray(gen.Select(n => n ?? string.Empty)))),
				["hColor"] = Color,
				["hMark"] = string.Join("|", Mark),
				["hGrowth"] = Growth,
				["hGrowthChart"] = chart,
				["hTrack"] = Track,
				["hDistance"] = Distance,
				["hRunType"] = RunType,
				["hSpeed"] = Speed,
				["hStamina"] = Stamina,
				["hStart"] = Start,
				["hBend"] = Turn,
				["hDetermination"] = Gut,
				["hSpurt"] = Boost,
				["hStatus"] = Status,
				["hCondition"] = Condition,
				["hTiredness"] = Tiredness,
				["hCurrentRaceSpan"] = RaceSpan,
				["hRaceSpan"] = MaxRaceSpan,
				["hBreeded"] = BreedUsed,
				["hBreedLimit"] = BreedLimit,
				["hBreedProgress"] = BreedProgress,
				["hSkillFact"] = SkillFact,
				["hSkillFactA"] = SkillFactA,
				["hSkillFactB"] = SkillFactB,
				["hSkill"] = new JArray(Skill),
				["hTitle"] = new JArray(Title),
				["hAccessory"] = acc,
				["hRaceRecord"] = new JArray(RaceRecord),
				["hG1"] = new JArray(G1),
				["hG2"] = new JArray(G2),
				["hG3"] = new JArray(G3),
				["hNew"] = new JArray(NewWins),
				["hOpen"] = new JArray(OpenWins),
				["hPrizeMoney"] = PrizeMoney,
				["hComment"] = Comment,
				["hOverall"] = Type == E.Race ? RankOf(OverallValue) : Overall,
				["startTime"] = StartTime,
				["endTime"] = EndTime,
			};
		}
	}

	public class Jockey
	{
		public int ID;
		public string Name = string.Empty;
		public bool Renamed;
		public int Icon = 1;
		public int Exp;
		public int Response, MaxResponse, Rope, MaxRope, Positioning, MaxPositioning, Whip, MaxWhip, Concentration, MaxConcentration;
		public int Stamina, MaxStamina = 100;
		public int Run = 1, Distance = 2, Track = 3;
		public List<int> Skill = new List<int>();
		public int[] RaceRecord = { 0, 0, 0, 0 };
		public int TotalRaceTime;

		public JObject ToJson()
		{
			return new JObject
			{
				["jockeyID"] = ID,
				["jName"] = Name,
				["jRename"] = Renamed ? 1 : 0,
				["jType"] = E.HostJockey,
				["jIcon"] = Icon,
				["jExp"] = Exp,
				["jResponse"] = Response, ["jMaxR"] = MaxResponse,
				["jRopeControl"] = Rope, ["jMaxRC"] = MaxRope,
				["jPositioning"] = Positioning, ["jMaxP"] = MaxPositioning,
				["jWhipping"] = Whip, ["jMaxW"] = MaxWhip,
				["jConcentration"] = Concentration, ["jMaxC"] = MaxConcentration,
				["jCurrentStamina"] = Stamina, ["jMaxStamina"] = MaxStamina,
				["jTacties"] = Run,
				["jDistance"] = Distance,
				["jTrack"] = Track,
				["jSkill"] = new JArray(Skill),
				["jRaceRecord"] = new JArray(RaceRecord),
				["jTotalRaceTime"] = TotalRaceTime,
			};
		}
	}

	public class Gear
	{
		public int WorldID, GearID, JockeyID;

		public JArray ToJson()
		{
			return new JArray(WorldID, GearID, JockeyID);
		}
	}

	public class Mail
	{
		public int ID, Special, Type;
		public bool IsNew = true;
		public string Title = string.Empty, Content = string.Empty, Sender = string.Empty;
		public int RewardType, RewardID, Quantity;
		public int Created, End;

		public JArray ToJson()
		{
			return new JArray(ID, Special, Type, IsNew, Title, Content, RewardType, RewardID, Quantity, Sender, Created, End);
		}
	}

	public class Message
	{
		public int SenderID;
		public string Sender = string.Empty;
		public int Icon, Type, MsgID;
		public string Title = string.Empty, Content = string.Empty;
		public int Created;

		public JArray ToJson()
		{
			return new JArray(SenderID, Sender, Icon, Type, MsgID, Title, Content, Created);
		}
	}

	/// <summary>
	/// One runner of a matched race (the player's horse or an opponent).
	/// </summary>
	public class Runner
	{
		public int Index;
		public int HorseID;
		public string HorseName, OwnerName, JockeyName;
		public int OwnerID;
		public int Sex, Color, RunType;
		public float Speed, Stamina, Start, Turn, Gut, Boost;
		public float JockeySkill;
		public float BetRatio;
		public Dictionary<int, int> Accessory = new Dictionary<int, int>();
		public int SilkP = 1, SilkMain = 1, SilkSub = 2;
		public float[] Sections = new float[4];

		public float Overall
		{
			get { return (Speed + Stamina) / 4f + (Start + Turn + Gut + Boost) / 8f; }
		}

		/// <summary>Added in float, section by section, as the client's RaceRecord.totalTime adds them.</summary>
		public float Total
		{
			get { return Sections[0] + Sections[1] + Sections[2] + Sections[3]; }
		}

		public JObject AttendJson()
		{
			JObject acc = new JObject();
			foreach (var p in Accessory)
			{
				acc[p.Key.ToString()] = p.Value.ToString();
			}
			return new JObject
			{
				["attendHorseIndex"] = Index,
				["rRunType"] = RunType,
				["uName"] = OwnerName,
				["hRank"] = (float)Math.Round(Overall, 1),
				["horseID"] = HorseID,
				["hName"] = HorseName,
				["hSex"] = Sex,
				["jName"] = JockeyName,
				["betRatio"] = BetRatio,
				["hColor"] = Color,
				["hAccessory"] = acc,
				["lastSeason"] = 0,
				["silkMainCID"] = SilkMain,
				["silkSubCID"] = SilkSub,
				["silkPID"] = SilkP,
			};
		}

		public JObject RecordJson()
		{
			return new JObject
			{
				["attendHorseIndex"] = Index,
				["secOne"] = Sections[0],
				["secTwo"] = Sections[1],
				["secThree"] = Sections[2],
				["secFour"] = Sections[3],
			};
		}
	}

	public class PendingRace
	{
		public int RaceID, HorseID, JockeyID, Tool, Weather;
		public bool HostJockey;
		public List<Runner> Runners = new List<Runner>();
	}

	public class RaceResult
	{
		public int RecordID;
		public int RaceID;
		public JArray Race;
		public JArray Records;
		public JObject Prize;
		public JArray Attend;
	}

	public class UserState
	{
		public int UserID;
		public string Uid, Secret, Session = string.Empty;
		public string Account, Password;
		public bool SetUp = true;
		public string Name = string.Empty;
		public int Icon = 1;
		public int Exp;
		public int[] Currency = new int[10];
		public int AccToken;
		public int AP, APTime, APEx;
		public int JockeyCapacity = 2;
		public int HouseLV = 1, HouseCapacity = 6;
		public int FarmLV = 1, FarmCapacity = 4;
		public int ChildFarmLV = 1, ChildFarmCapacity = 4;
		public Dictionary<int, int> Facilities = new Dictionary<int, int>();
		public Dictionary<int, int> Foods = new Dictionary<int, int>();
		public Dictionary<int, int> Consumables = new Dictionary<int, int>();
		public Dictionary<int, int> HorseCards = new Dictionary<int, int>();
		public Dictionary<int, int> Accessories = new Dictionary<int, int>();
		public List<Horse> Horses = new List<Horse>();
		public List<Jockey> Jockeys = new List<Jockey>();
		public List<Gear> Gears = new List<Gear>();
		public List<Mail> Mails = new List<Mail>();
		public List<Message> Messages = new List<Message>();
		public HashSet<int> Friends = new HashSet<int>();
		public Dictionary<int, bool> Achievements = new Dictionary<int, bool>();
		public List<int> Silks = new List<int> { 1 };
		public int SilkP = 1, SilkMain = 1, SilkSub = 3;
		public int G1, G2, G3, Cc, Master, EventCount;
		public int[] RaceRecord = { 0, 0, 0, 0 };
		public List<int> RaceGalary = new List<int>();
		public List<int> HorseGalary = new List<int>();
		public int TotalPrize;
		public int LastRecordID;
		public int TrainTool, ToolEndTime;
		public int LastLoginDay = -1;
		public int KeepLogin;
		public int Counter;
		public PendingRace Pending;
		public Dictionary<int, float> BestTime = new Dictionary<int, float>();
		public Dictionary<int, string> BestHorse = new Dictionary<int, string>();

		public int Level(GameData data)
		{
			return GameData.LevelOf(data.OwnerExpTable, Exp);
		}

		public IEnumerable<Horse> HorsesOfType(int type)
		{
			return Horses.Where(h => h.Type == type);
		}

		public Horse Horse(int id)
		{
			return Horses.FirstOrDefault(h => h.ID == id);
		}

		public Jockey Jockey(int id)
		{
			return Jockeys.FirstOrDefault(j => j.ID == id);
		}

		public JObject ToJson()
		{
			return new JObject
			{
				["userID"] = UserID,
				["uName"] = Name,
				["uIcon"] = Icon,
				["uExp"] = Exp,
				["uG1"] = G1, ["uG2"] = G2, ["uG3"] = G3,
				["lastUpdated"] = APTime,
				["lastSeason"] = 0,
				["seasonWinner"] = new JArray(),
				["uSilk"] = new JArray(Silks),
				["silkMainCID"] = SilkMain,
				["silkSubCID"] = SilkSub,
				["silkPID"] = SilkP,
				["uid"] = Uid,
				["session"] = Session,
				["uSetUp"] = SetUp,
				["uSocialType"] = 0,
				["uSocialID"] = string.Empty,
				["uSocialName"] = string.Empty,
				["uGold"] = Currency[E.CurGold],
				["uCash"] = Currency[E.CurCash],
				["uToken"] = Currency[E.CurToken],
				["uAccToken"] = AccToken,
				["uRedT"] = Currency[E.CurRed],
				["uYellowT"] = Currency[E.CurYellow],
				["uGreenT"] = Currency[E.CurGreen],
				["uBlueT"] = Currency[E.CurBlue],
				["uBlackT"] = Currency[E.CurBlack],
				["uSilverT"] = Currency[E.CurSilver],
				["uGoldT"] = Currency[E.CurGoldT],
				["uAP"] = AP,
				["uAPTime"] = APTime,
				["uAPEx"] = APEx,
				["jockeyCapacity"] = JockeyCapacity,
				["uStallsLV"] = HouseLV,
				["stallCapacity"] = HouseCapacity,
				["uBreedFarmLV"] = FarmLV,
				["breedFarmCapacity"] = FarmCapacity,
				["uTrainFarmLV"] = ChildFarmLV,
				["trainFarmCapacity"] = ChildFarmCapacity,
				["uFacilities"] = new JObject(Facilities.Select(p => new JProperty(p.Key.ToString(), p.Value))),
				["uFood"] = Dict(Foods),
				["uConsumable"] = Dict(Consumables),
				["uHorseCard"] = Dict(HorseCards),
				["uAccessory"] = Dict(Accessories),
				["uLastRecordID"] = LastRecordID,
				["uCc"] = Cc,
				["uMaster"] = Master,
				["uEvent"] = EventCount,
				["uRaceRecord"] = new JArray(RaceRecord),
				["uRaceGalary"] = new JArray(RaceGalary),
				["uHorseGalary"] = new JArray(HorseGalary),
				["uTotalPrize"] = TotalPrize,
				["achievement"] = new JObject(Achievements.Select(p => new JProperty(p.Key.ToString(), p.Value))),
				["uTrainTool"] = TrainTool,
				["uToolEndTime"] = ToolEndTime,
			};
		}

		private static readonly string[] ProfileKeys = { "userID", "uIcon", "uName", "uExp", "uG1", "uG2", "uG3", "lastSeason", "seasonWinner",
			"uSilk", "silkMainCID", "silkSubCID", "silkPID", "uCc", "uMaster", "uRaceRecord", "uRaceGalary", "uTotalPrize" };

		/// <summary>
		/// The public profile (Data.Friend): the user's fields that others may see.
		/// </summary>
		public JObject FriendJson()
		{
			JObject user = ToJson();
			return new JObject(ProfileKeys.Select(key => user.Property(key)));
		}

		private static JObject Dict(Dictionary<int, int> d)
		{
			return new JObject(d.Where(p => p.Value > 0).Select(p => new JProperty(p.Key.ToString(), p.Value)));
		}
	}

	/// <summary>
	/// Everything the stand-in remembers. All access happens under the server's one lock.
	/// </summary>
	public class State
	{
		public Dictionary<int, UserState> Users = new Dictionary<int, UserState>();
		public List<AuctionLot> Auction = new List<AuctionLot>();
		public Dictionary<int, RaceResult> Results = new Dictionary<int, RaceResult>();
		public Dictionary<int, float> WorldBest = new Dictionary<int, float>();
		public Dictionary<int, string> WorldBestHorse = new Dictionary<int, string>();
		public Dictionary<int, string> WorldBestOwner = new Dictionary<int, string>();
		public int NextUserID = 100000001;
		public int NextHorseID = 10001;
		public int NextJockeyID = 1001;
		public int NextGearWorldID = 50001;
		public int NextMailID = 1;
		public int NextMsgID = 1;
		public int NextRecordID = 1;
		// Set by --tutorial-stable: every user created from then on starts with the new-user stable the tutorial is for.
		public bool TutorialStable;

		public UserState UserByID(int id)
		{
			UserState u;
			return Users.TryGetValue(id, out u) ? u : null;
		}

		public UserState UserByUid(string uid)
		{
			if (string.IsNullOrEmpty(uid))
			{
				return null;
			}
			return Users.Values.FirstOrDefault(u => u.Uid == uid);
		}

		public UserState UserByAccount(string account)
		{
			if (string.IsNullOrEmpty(account))
			{
				return null;
			}
			return Users.Values.FirstOrDefault(u => u.Account != null && string.Equals(u.Account, account, StringComparison.OrdinalIgnoreCase));
		}
	}

	public class AuctionLot
	{
		public Horse Product;
		public int ItemRank;
		public int Currency;
		public int Cost;
	}
}
