/*
 * Plain data shapes, grouped as nested classes of SeralizedClassServer, which holds nothing else.
 * None has logic: each is a set of public members that other code fills or reads. Several nest the
 * others, such as GenderCharacterCustomList holding a male and a female list of custom selections,
 * GameOverMsg holding GameOverInfo, and TournamentGetDetails and GameResult holding lists of
 * players. Dates stay strings and some members are typed object, so any parsing or casting falls
 * to the code that uses them.
 */
using System;
using System.Collections.Generic;

public class SeralizedClassServer
{
    /// <summary>
    /// Of all the nested classes only TournamentGetActive carries [Serializable]; the others have
    /// no attribute.
    /// </summary>
    [Serializable]
    public class TournamentGetActive
    {
        public int tournament_id { get; set; }
        public string title { get; set; }
        public string start_date { get; set; }
        public string registration_end_date { get; set; }
        public int registration_remaining_time { get; set; }
    }

    /// <summary>
    /// TournamentRegister, UserGameStatus, GameCreateDetail and GetImageUrl each carry a single
    /// value.
    /// </summary>
    public class TournamentRegister
    {
        public int tournament_user_id { get; set; }
    }

    public class UserGameStatus
    {
        public int status { get; set; }
    }

    public class GameCreateDetail
    {
        public int game_id { get; set; }
    }

    public class GetImageUrl
    {
        public string image_url { get; set; }
    }

    /// <summary>
    /// One catalog entry: inventory id, title and cost, with no color data.
    /// </summary>
    public class partDetails
    {
        public int master_inventory_id { get; set; }
        public string title { get; set; }
        public int cost { get; set; }
    }

    public class PurchaseDetails
    {
        public int master_inventory_id { get; set; }
        public string title { get; set; }
        public int cost { get; set; }
        /// <summary>
        /// Element type is object, so readers must cast each entry themselves.
        /// </summary>
        public List<object> color_name { get; set; }
    }

    /// <summary>
    /// Thirteen categories, each a list of catalog entries; InventoryUserList and both character
    /// custom lists use the same thirteen names.
    /// </summary>
    public class InventoryGetMasterList
    {
        public List<partDetails> lips { get; set; }
        public List<partDetails> eyebrows { get; set; }
        public List<partDetails> eyes { get; set; }
        public List<partDetails> nose { get; set; }
        public List<partDetails> shoes { get; set; }
        public List<partDetails> haircuts { get; set; }
        public List<partDetails> bottom { get; set; }
        public List<partDetails> top { get; set; }
        public List<partDetails> beard { get; set; }
        public List<partDetails> flag { get; set; }
        public List<partDetails> tattooshoulder { get; set; }
        public List<partDetails> tattooknee { get; set; }
        public List<partDetails> skintone { get; set; }
    }

    /// <summary>
    /// The same categories as InventoryGetMasterList, but each entry is a PurchaseDetails, which
    /// adds its color list.
    /// </summary>
    public class InventoryUserList
    {
        public List<PurchaseDetails> lips { get; set; }
        public List<PurchaseDetails> eyebrows { get; set; }
        public List<PurchaseDetails> eyes { get; set; }
        public List<PurchaseDetails> nose { get; set; }
        public List<PurchaseDetails> shoes { get; set; }
        public List<PurchaseDetails> haircuts { get; set; }
        public List<PurchaseDetails> bottom { get; set; }
        public List<PurchaseDetails> top { get; set; }
        public List<PurchaseDetails> beard { get; set; }
        public List<PurchaseDetails> flag { get; set; }
        public List<PurchaseDetails> tattooshoulder { get; set; }
        public List<PurchaseDetails> tattooknee { get; set; }
        public List<PurchaseDetails> skintone { get; set; }
    }
    /// <summary>
    /// One custom selection per category rather than a list.
    /// </summary>
    public class MaleCharacterCustomList
    {
        public custom lips { get; set; }
        public custom eyebrows { get; set; }
        public custom eyes { get; set; }
        public custom nose { get; set; }
        public custom shoes { get; set; }
        public custom haircuts { get; set; }
        public custom bottom { get; set; }
        public custom top { get; set; }
        public custom beard { get; set; }
        public custom flag { get; set; }
        public custom tattooshoulder { get; set; }
        public custom tattooknee { get; set; }
        public custom skintone { get; set; }
    }

    public class FemaleCharacterCustomList
    {
        public custom lips { get; set; }
        public custom eyebrows { get; set; }
        public custom eyes { get; set; }
        public custom nose { get; set; }
        public custom shoes { get; set; }
        public custom haircuts { get; set; }
        public custom bottom { get; set; }
        public custom top { get; set; }
        /// <summary>
        /// Unlike the male list, beard here is object, not custom, so it may hold null or any shape
        /// and must be cast before use.
        /// </summary>
        public object beard { get; set; }
        public custom flag { get; set; }
        public custom tattooshoulder { get; set; }
        public custom tattooknee { get; set; }
        public custom skintone { get; set; }
    }

    public class GenderCharacterCustomList
    {
        public MaleCharacterCustomList male { get; set; }
        public FemaleCharacterCustomList female { get; set; }
    }

    /// <summary>
    /// The chosen part and its color, both kept as strings.
    /// </summary>
    public class custom
    {
        public string selectedPart { get; set; }
        public string color { get; set; }
    }

    public class InventoryGetMaster
    {
        /// <summary>
        /// Wraps the master list under one property named mInventoryGetMasterList.
        /// </summary>
        public InventoryGetMasterList mInventoryGetMasterList { get; set; }
    }

    public class UserInfo
    {
        public int user_id { get; set; }
        public string name { get; set; }
        public string email_id { get; set; }
        /// <summary>
        /// facebook_id is long while the other ids are int, and google_id is a string.
        /// </summary>
        public long facebook_id { get; set; }
        public int gender { get; set; }
        public string google_id { get; set; }
        public int coin_count { get; set; }
        /// <summary>
        /// Left as object; its shape is not fixed by this class.
        /// </summary>
        public object character_customization { get; set; }
        public string profile_image { get; set; }
    }

    public class UserInfoMsg
    {
        public UserInfo user_info { get; set; }
    }

    /// <summary>
    /// PersonalBest and BestSpeed have identical members; GameRecord adds user_id.
    /// </summary>
    public class PersonalBest
    {
        public int game_id { get; set; }
        public int laps_time { get; set; }
        public int speed { get; set; }
    }

    public class BestSpeed
    {
        public int game_id { get; set; }
        public int laps_time { get; set; }
        public int speed { get; set; }
    }

    public class GameRecord
    {
        public int game_id { get; set; }
        public int laps_time { get; set; }
        public int speed { get; set; }
        public int user_id { get; set; }
    }

    public class GameOverInfo
    {
        /// <summary>
        /// Laps time and speeds here are plain ints beside the nested PersonalBest and GameRecord.
        /// </summary>
        public int current_game_laps_time { get; set; }
        public PersonalBest personal_best { get; set; }
        public int average_speed { get; set; }
        public int best_speed { get; set; }
        public GameRecord game_record { get; set; }
    }

    public class GameOverMsg
    {
        /// <summary>
        /// A public field, unlike the auto-properties used elsewhere, so a serializer that reads
        /// only properties or only fields treats it differently from its neighbours.
        /// </summary>
        public GameOverInfo gameoverInfo;
    }

    /// <summary>
    /// One player's entry in a round: ids, laps time, speed, points, medal, status, a creation time
    /// kept as a string, and an untyped customization.
    /// </summary>
    public class Player
    {
        public int user_game_id { get; set; }
        public int user_id { get; set; }
        public int game_id { get; set; }
        public int round_id { get; set; }
        public int laps_time { get; set; }
        public int speed { get; set; }
        public int point { get; set; }
        public int medal { get; set; }
        public string created_at { get; set; }
        public int status { get; set; }
        public object character_customization { get; set; }
    }
    
    public class TournamentGetDetails
    {
        public int tournament_id { get; set; }
        public string title { get; set; }
        public int distance { get; set; }
        public int difficulty_level { get; set; }
        public int gender { get; set; }
        public string start_date { get; set; }
        public string registration_end_date { get; set; }
        public int registration_remaining_time { get; set; }
        public int start_date_remaining_time { get; set; }
        /// <summary>
        /// round_id is a string here, while TournamentInfo and GameResult type it as int; code
        /// moving it between them must convert.
        /// </summary>
        public string round_id { get; set; }
        public int game_id { get; set; }
        public List<Player> players { get; set; }
    }

    public class TournamentInfo
    {
        public int tournament_id { get; set; }
        public string title { get; set; }
        public string start_date { get; set; }
        public string registration_end_date { get; set; }
        public int registration_remaining_time { get; set; }
        public int distance { get; set; }
        public int difficulty_level { get; set; }
        public int gender { get; set; }
        /// <summary>
        /// Same tournament fields as TournamentGetActive plus distance, difficulty, gender and an
        /// int round_id.
        /// </summary>
        public int round_id { get; set; }
    }

    public class UserDetails
    {
        public int rank { get; set; }
        public int user_id { get; set; }
        /// <summary>
        /// laps_time is a string in UserDetails and GameResult but an int in Player and GameRecord.
        /// </summary>
        public string laps_time { get; set; }
        public string name { get; set; }
        public int type { get; set; }
        public int status { get; set; }
        public string flag { get; set; }
    }

    /// <summary>
    /// A finished round with its players as UserDetails rows, each carrying a rank.
    /// </summary>
    public class GameResult
    {
        public int user_id { get; set; }
        public int game_id { get; set; }
        public int type { get; set; }
        public string laps_time { get; set; }
        public int round_id { get; set; }
        public int distance { get; set; }
        public int difficulty_level { get; set; }
        public List<UserDetails> players { get; set; }
    }

    /// <summary>
    /// One item inside a part's set: cost in coins, inventory id, type, whether bought, and color.
    /// </summary>
    public class Set
    {
        public int coins { get; set; }
        public int inventory_id { get; set; }
        public string type { get; set; }
        public bool purchase { get; set; }
        public string color { get; set; }
    }

    /// <summary>
    /// MalePart and FemalePart have identical members, including the catagory spelling; renaming
    /// one member in only one of them breaks that match.
    /// </summary>
    public class MalePart
    {
        public List<Set> set { get; set; }
        public int coins { get; set; }
        public string catagory { get; set; }
        public List<object> color { get; set; }
        public string selected_set { get; set; }
    }

    public class FemalePart
    {
        public List<Set> set { get; set; }
        public int coins { get; set; }
        public string catagory { get; set; }
        public List<object> color { get; set; }
        public string selected_set { get; set; }
    }

    /// <summary>
    /// Holds both part lists beside a sex string; nothing here ties the string to which list is
    /// filled.
    /// </summary>
    public class Character
    {
        public string sex { get; set; }
        public List<FemalePart> female_parts { get; set; }
        public List<MalePart> male_parts { get; set; }
    }

    public class CharacterCustomization
    {
        /// <summary>
        /// The property shares its type's name, Character.
        /// </summary>
        public Character Character { get; set; }
    }
}
