// Stand-in for the game's REST server (rest.php), not the real one: plain, in memory, on 127.0.0.1; replies are computed from the requests seen.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FitnessRun.GameServer
{
    public partial class Server
    {
        // Codes the scripts switch on; the others are any non-1 value outside that set.
        const int Ok = 1, Invalid = 201, EmailTaken = 202, EmailUnknown = 203, NoCoins = 204, TokenExpired = 205,
            BadLogin = 210, NoCurrentTournament = 238, NoTournament = 247, ResultPending = 248, NoResult = 250;
        static readonly string[] StatusDesc = { "", "open", "closed", "finished" };

        public int HttpPort { get; private set; }
        public int TcpPort { get; private set; }
        public string BaseUrl { get { return "http://127.0.0.1:" + HttpPort; } }
        /// <summary>Every rest.php request received, in order: methodName and all parameters.</summary>
        public readonly List<(string Method, Dictionary<string, string> Params)> Requests = new List<(string, Dictionary<string, string>)>();

        class Item { public int master_inventory_id; public string title; public int cost; }
        class Tour
        {
            public int tournament_id, distance, difficulty_level, gender, registration_in_s, start_in_s, rounds;
            public string title;
            [JsonIgnore] public List<int> Users = new List<int>();
            [JsonIgnore] public int GameId, Round = 1;
        }
        class Control { public string gateway; public JObject config; }
        class Seed
        {
            public int start_coins;
            public Dictionary<string, List<Item>> catalogue;
            public Dictionary<int, List<string>> starter;
            public JObject look;
            public List<Tour> tournaments;
            public Control control;
        }
        class User
        {
            public int Id, Gender, Coins;
            public string Name, Email, Password, Token, Look, PushToken;
            public Dictionary<int, List<string>> Owned = new Dictionary<int, List<string>>();
        }
        class Entry { public int Id, UserId, Round = 1, Laps, Speed, BestSpeed, Point, Medal; public bool Saved, Over; public DateTime Created = DateTime.Now; }
        class Game
        {
            public int Id, Type, Distance, Difficulty, Gender, TournamentId, Status = 1;
            public DateTime Created = DateTime.Now;
            public List<Entry> Entries = new List<Entry>();
        }

        readonly object gate = new object();
        readonly DateTime started = DateTime.Now;
        readonly List<User> users = new List<User>();
        readonly List<Game> games = new List<Game>();
        readonly List<string> feedback = new List<string>(), pushes = new List<string>(), shares = new List<string>();
        Seed seed;
        int entrySeq;
        HttpListener http;

        public void Start(int httpPort = 0, int tcpPort = 0)
        {
            seed = JsonConvert.DeserializeObject<Seed>(File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "seed.json")));
            if (httpPort == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                httpPort = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            HttpPort = httpPort;
            http = new HttpListener();
            http.Prefixes.Add(BaseUrl + "/");
            http.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            StartControl(tcpPort);
        }

        public void Stop()
        {
            http.Close();
            StopControl();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext c;
                try { c = http.GetContext(); } catch (Exception) { return; }
                // A client that has gone (a test's server stopped, a scene's request dropped) gets no reply; a request that fails here
                // has its connection dropped, and nothing on this thread may end the process.
                try { Reply(c); } catch (Exception) { try { c.Response.Abort(); } catch (Exception) { } }
            }
        }

        void Reply(HttpListenerContext c)
        {
            var p = new Dictionary<string, string>();
            Add(p, c.Request.QueryString);
            if (c.Request.HasEntityBody)
                using (var r = new StreamReader(c.Request.InputStream)) Add(p, HttpUtility.ParseQueryString(r.ReadToEnd()));
            string body = "";
            if (c.Request.Url.AbsolutePath.EndsWith("rest.php"))
                lock (gate)
                {
                    string method = S(p, "methodName");
                    Requests.Add((method, p));
                    var (code, info, msg) = Handle(method, p);
                    body = JsonConvert.SerializeObject(new { responseCode = code, responseInfo = info, responseMsg = msg });
                }
            else c.Response.StatusCode = 404;
            var bytes = Encoding.UTF8.GetBytes(body);
            c.Response.ContentType = "application/json; charset=utf-8";
            c.Response.OutputStream.Write(bytes, 0, bytes.Length);
            c.Response.Close();
        }

        static void Add(Dictionary<string, string> p, NameValueCollection q)
        {
            foreach (string k in q.AllKeys) if (k != null) p[k] = q[k];
        }

        static string S(Dictionary<string, string> p, string k) { return p.TryGetValue(k, out var v) && v != null ? v.Trim() : ""; }

        static int I(Dictionary<string, string> p, string k)
        {
            return double.TryParse(S(p, k), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? (int)d : 0;
        }

        static string Date(DateTime d) { return d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }
        static int Left(DateTime d) { return Math.Max(0, (int)(d - DateTime.Now).TotalSeconds); }

        (int, string, object) Handle(string m, Dictionary<string, string> p)
        {
            string email = S(p, "email_id");
            var known = users.Find(x => x.Email.Equals(email, StringComparison.OrdinalIgnoreCase));
            switch (m)
            {
                case "user.register":
                    if (email == "" || S(p, "password") == "") return (Invalid, "Email ID and password are required", null);
                    if (known != null) return (EmailTaken, "Email ID already registered", null);
                    var nu = new User
                    {
                        Id = users.Count + 1, Email = email, Password = S(p, "password"), Coins = seed.start_coins,
                        Name = S(p, "name") != "" ? S(p, "name") : email.Split('@')[0], Gender = I(p, "gender") == 2 ? 2 : 1, Look = seed.look?.ToString(Formatting.None)
                    };
                    foreach (var kv in seed.starter) nu.Owned[kv.Key] = new List<string>(kv.Value);
                    users.Add(nu);
                    return Session(nu, "User registered");
                case "user.login":
                    if (known == null || known.Password != S(p, "password")) return (BadLogin, "Invalid Email ID or Password", null);
                    return Session(known, "Login successful");
                case "user.resetPassword":
                    return known == null ? (EmailUnknown, "Email ID is not registered", null) : (Ok, "Password reset link sent", null);
            }
            var u = users.Find(x => x.Id == I(p, "userId") && x.Token != null && x.Token == S(p, "accessToken"));
            if (u == null) return (TokenExpired, "Access token expired", null);
            var g = games.Find(x => x.Id == I(p, "game_id"));
            var e = g?.Entries.Find(x => x.UserId == u.Id);
            var t = seed.tournaments.Find(x => x.tournament_id == I(p, "tournament_id"));
            switch (m)
            {
                case "user.getDetail":
                    var who = p.ContainsKey("user_detail_id") ? users.Find(x => x.Id == I(p, "user_detail_id")) : u;
                    return who == null ? (Invalid, "User not found", null) : (Ok, "User detail", new { user_info = Info(who) });
                case "user.update":
                    if (p.ContainsKey("coin_count")) u.Coins = I(p, "coin_count");
                    if (p.ContainsKey("character_customization")) u.Look = S(p, "character_customization");
                    if (p.ContainsKey("gender")) u.Gender = I(p, "gender");
                    if (p.ContainsKey("android_push_token")) u.PushToken = S(p, "android_push_token");
                    return (Ok, "User updated", new { user_info = Info(u) });
                case "inventory.getMasterList":
                    return (Ok, "Master inventory list", seed.catalogue);
                case "inventory.userList":
                    var owned = new Dictionary<string, List<object>>();
                    foreach (var kv in u.Owned)
                    {
                        var (cat, it) = Find(kv.Key);
                        if (!owned.ContainsKey(cat)) owned[cat] = new List<object>();
                        owned[cat].Add(new { it.master_inventory_id, it.title, it.cost, color_name = kv.Value });
                    }
                    return (Ok, "User inventory list", owned.Count > 0 ? owned : (object)new object[0]);
                case "inventory.purchase":
                    var item = Find(I(p, "inventory_id")).Item2;
                    if (item == null) return (Invalid, "Invalid inventory id", null);
                    string color = S(p, "color");
                    u.Owned.TryGetValue(item.master_inventory_id, out var colors);
                    if (colors != null && (color == "" || colors.Contains(color))) return (Invalid, "Item already purchased", null);
                    if (u.Coins < item.cost) return (NoCoins, "Insufficient coins", null);
                    u.Coins -= item.cost;
                    if (colors == null) u.Owned[item.master_inventory_id] = colors = new List<string>();
                    if (color != "") colors.Add(color);
                    return (Ok, "Item purchased", new { item.master_inventory_id, coin_count = u.Coins });
                case "game.create":
                    g = NewGame(I(p, "type"), I(p, "distance"), I(p, "difficulty_level"), I(p, "gender"), 0);
                    Join(g, u);
                    return (Ok, "Game created", new { game_id = g.Id });
                case "user.getRandom":
                    g = games.Find(x => x.Type == 3 && x.Status == 1 && x.Distance == I(p, "distance") && x.Difficulty == I(p, "difficulty_level")
                        && x.Gender == I(p, "gender") && (x.Entries.Count < 8 || x.Entries.Exists(y => y.UserId == u.Id)))
                        ?? NewGame(3, I(p, "distance"), I(p, "difficulty_level"), I(p, "gender"), 0);
                    Join(g, u);
                    return (Ok, "Game found", new { game_id = g.Id, players = g.Entries.Count });
            }
            if (m.StartsWith("game.") || m == "user.getGameStatus")
            {
                if (g == null) return (Invalid, "Invalid game id", null);
                if (e == null && (m == "game.save" || m == "game.over" || m == "game.removeUser")) return (Invalid, "User is not in this game", null);
            }
            switch (m)
            {
                case "game.getDetail":
                    if (I(p, "join_room") == 1 && g.Status == 1) Join(g, u);
                    return (Ok, "Game detail", new
                    {
                        game_id = g.Id, type = g.Type, tournament_id = g.TournamentId, distance = g.Distance, difficulty_level = g.Difficulty,
                        gender = g.Gender, created_at = Date(g.Created), status = g.Status, status_desc = StatusDesc[g.Status]
                    });
                case "user.getGameStatus":
                    return (Ok, "Game status", new { status = g.Status });
                case "game.close":
                    if (g.Status == 1) g.Status = 2;
                    return (Ok, "Game closed", new { game_id = g.Id, status = g.Status });
                case "game.removeUser":
                    g.Entries.Remove(e);
                    if (g.Entries.Count == 0 && g.Status == 1) g.Status = 2;
                    return (Ok, "User removed from game", new { game_id = g.Id });
                case "game.save":
                    e.Round = I(p, "round_id"); e.Laps = I(p, "laps_time"); e.Speed = I(p, "speed"); e.BestSpeed = I(p, "best_speed");
                    e.Point = I(p, "point"); e.Medal = I(p, "medal"); e.Saved = true;
                    return (Ok, "Game saved", new { user_game_id = e.Id });
                case "game.over":
                    e.Over = true;
                    if (g.Entries.All(x => x.Over)) { g.Status = 3; NextRound(g); }
                    var times = (from x in games
                                 where x.Distance == g.Distance && x.Difficulty == g.Difficulty && x.Gender == g.Gender
                                 from y in x.Entries where y.Saved && y.Laps > 0 orderby y.Laps select (x, y)).ToList();
                    var best = times.FirstOrDefault(z => z.y.UserId == u.Id);
                    var record = times.FirstOrDefault();
                    return (Ok, "Game over", new
                    {
                        current_game_laps_time = e.Laps,
                        personal_best = new { game_id = best.x?.Id ?? 0, laps_time = best.y?.Laps ?? 0, speed = best.y?.Speed ?? 0 },
                        average_speed = e.Laps > 0 ? g.Distance * 3600 / e.Laps : 0, best_speed = e.BestSpeed,
                        game_record = new { game_id = record.x?.Id ?? 0, laps_time = record.y?.Laps ?? 0, speed = record.y?.Speed ?? 0, user_id = record.y?.UserId ?? 0 }
                    });
                case "user.getPreviousResult":
                    g = games.LastOrDefault(x => x.Entries.Exists(y => y.UserId == u.Id && y.Over));
                    if (g == null) return (NoResult, "No previous result available", null);
                    if (g.Entries.Exists(y => !y.Over)) return (ResultPending, "Result pending: other runners have not finished yet", null);
                    e = g.Entries.Find(y => y.UserId == u.Id);
                    int rank = 0;
                    return (Ok, "Previous result", new
                    {
                        user_id = u.Id, game_id = g.Id, type = g.Type, laps_time = e.Laps.ToString(), round_id = e.Round, distance = g.Distance,
                        difficulty_level = g.Difficulty,
                        players = g.Entries.OrderBy(y => y.Laps > 0 ? y.Laps : int.MaxValue).Select(y => new
                        {
                            rank = ++rank, user_id = y.UserId, laps_time = y.Laps.ToString(), name = U(y).Name, type = 1, status = 3, flag = Flag(U(y))
                        }).ToList()
                    });
                case "leaderboard.getTimeBased":
                    var rows = Results(p).Where(r => r.e.Laps > 0).GroupBy(r => r.e.UserId)
                        .Select(r => (u: U(r.First().e), laps: r.Min(z => z.e.Laps))).OrderBy(r => r.laps).ToList();
                    return (Ok, "Time based leaderboard", rows.Select((r, i) => new
                    {
                        normal_rank = i + 1, smart_rank = rows.Count(z => z.laps < r.laps) + 1, user_id = r.u.Id, total_laps_time = r.laps,
                        name = r.u.Name, self = r.u == u, flag = Flag(r.u)
                    }).ToList());
                case "leaderboard.getMedalBased":
                    var medals = Results(p).GroupBy(r => r.e.UserId).Select(r => (u: U(r.First().e), points: r.Sum(z => z.e.Point),
                            m: new[] { 1, 2, 3 }.Select(k => r.Count(z => z.e.Medal == k)).ToArray()))
                        .Where(r => r.points > 0 || r.m.Sum() > 0)
                        .OrderByDescending(r => r.points).ThenByDescending(r => r.m[0]).ThenByDescending(r => r.m[1]).ThenByDescending(r => r.m[2]).ToList();
                    Func<(User u, int points, int[] m), string> key = r => r.points + "/" + string.Join("/", r.m);
                    return (Ok, "Medal based leaderboard", medals.Select((r, i) => new
                    {
                        normal_rank = i + 1, smart_rank = medals.FindIndex(z => key(z) == key(r)) + 1, user_id = r.u.Id, total_point = r.points,
                        name = r.u.Name, self = r.u == u, medals = r.m.Select((n, k) => new { medal = k + 1, medal_count = n }).ToList(), flag = Flag(r.u)
                    }).ToList());
                case "tournament.list":
                    return (Ok, "Tournament list", seed.tournaments.Where(x => Left(RegEnd(x)) > 0).Select(x => new
                    {
                        x.tournament_id, x.title, start_date = Date(Begin(x)), registration_end_date = Date(RegEnd(x)),
                        registration_remaining_time = Left(RegEnd(x)), x.distance, x.difficulty_level, x.gender, round_id = x.Round
                    }).ToList());
                case "tournament.getActive":
                    t = seed.tournaments.Find(x => Left(RegEnd(x)) > 0 && x.gender == u.Gender);
                    if (t == null) return (NoTournament, "Currently no tournament is available", null);
                    return (Ok, "Active tournament", new
                    {
                        t.tournament_id, t.title, start_date = Date(Begin(t)), registration_end_date = Date(RegEnd(t)), registration_remaining_time = Left(RegEnd(t))
                    });
                case "tournament.register":
                    if (t == null) return (Invalid, "Invalid tournament id", null);
                    if (Left(RegEnd(t)) == 0) return (Invalid, "Registration for this tournament is closed", null);
                    if (!t.Users.Contains(u.Id)) t.Users.Add(u.Id);
                    if (t.GameId == 0) t.GameId = NewGame(5, t.distance, t.difficulty_level, t.gender, t.tournament_id).Id;
                    return (Ok, "Registered for tournament", new { tournament_user_id = Join(games.Find(x => x.Id == t.GameId), u).Id });
                case "tournament.unregister":
                    if (t == null || !t.Users.Remove(u.Id)) return (Invalid, "User is not registered for this tournament", null);
                    g = games.Find(x => x.Id == t.GameId);
                    g.Entries.RemoveAll(x => x.UserId == u.Id);
                    return (Ok, I(p, "type") == 2 ? "Tournament quit" : "Unregistered from tournament", null);
                case "tournament.getDetail":
                    t = seed.tournaments.Find(x => x.Users.Contains(u.Id) && games.Exists(y => y.Id == x.GameId && y.Entries.Exists(z => z.UserId == u.Id)));
                    if (t == null)
                        return seed.tournaments.Exists(x => Left(RegEnd(x)) > 0)
                            ? (NoCurrentTournament, "No current tournament for this user", null) : (NoTournament, "Currently no tournament is available", null);
                    g = games.Find(x => x.Id == t.GameId);
                    return (Ok, "Tournament detail", new
                    {
                        t.tournament_id, t.title, t.distance, t.difficulty_level, t.gender, start_date = Date(Begin(t)), registration_end_date = Date(RegEnd(t)),
                        registration_remaining_time = Left(RegEnd(t)), start_date_remaining_time = Left(Begin(t)), round_id = t.Round == t.rounds ? "Final" : t.Round.ToString(), game_id = g.Id,
                        players = g.Entries.Select(y => new
                        {
                            user_game_id = y.Id, user_id = y.UserId, game_id = g.Id, round_id = y.Round, laps_time = y.Laps, speed = y.Speed, point = y.Point,
                            medal = y.Medal, created_at = Date(y.Created), status = y.Over ? 3 : 1, character_customization = U(y).Look
                        }).ToList()
                    });
                case "notification.fbPush":
                    pushes.Add(u.Id + "|" + S(p, "facebook_id") + "|" + S(p, "message") + "|" + S(p, "data"));
                    return (Ok, "Notification sent", new { notification_id = pushes.Count });
                case "feedback.send":
                    if (S(p, "message") == "") return (Invalid, "Message is required", null);
                    feedback.Add(u.Id + "|" + S(p, "message"));
                    return (Ok, "Feedback received", new { feedback_id = feedback.Count });
                case "fbshare.upload":
                    shares.Add(S(p, "image"));
                    return (Ok, "Image uploaded", new { image_url = BaseUrl + "/share/" + shares.Count + ".jpg" });
            }
            return (Invalid, "Unknown method " + m, null);
        }

        (int, string, object) Session(User u, string info)
        {
            u.Token = Guid.NewGuid().ToString("N");
            return (Ok, info, new { user_info = Info(u), access_token = u.Token });
        }

        static object Info(User u)
        {
            return new
            {
                user_id = u.Id, name = u.Name, email_id = u.Email, facebook_id = 0L, gender = u.Gender, google_id = "", coin_count = u.Coins,
                character_customization = u.Look, profile_image = ""
            };
        }

        /// <summary>The flag part ("flag_3") chosen in the user's saved look for the user's gender.</summary>
        static string Flag(User u)
        {
            if (u.Look == null) return null;
            try { return (string)JObject.Parse(u.Look)[u.Gender == 2 ? "female" : "male"]?["flag"]?["selectedPart"]; }
            catch (Exception) { return null; }
        }

        User U(Entry e) { return users.Find(x => x.Id == e.UserId); }
        DateTime RegEnd(Tour t) { return started.AddSeconds(t.registration_in_s); }
        DateTime Begin(Tour t) { return started.AddSeconds(t.start_in_s); }

        (string, Item) Find(int id)
        {
            foreach (var kv in seed.catalogue)
                foreach (var it in kv.Value) if (it.master_inventory_id == id) return (kv.Key, it);
            return (null, null);
        }

        Game NewGame(int type, int distance, int difficulty, int gender, int tournamentId)
        {
            var g = new Game { Id = games.Count + 1, Type = type, Distance = distance, Difficulty = difficulty, Gender = gender, TournamentId = tournamentId };
            games.Add(g);
            return g;
        }

        /// <summary>A tournament's round over: unless it was the last, the next round's game is made with its runners.</summary>
        void NextRound(Game g)
        {
            var t = seed.tournaments.Find(x => x.GameId == g.Id);
            if (t == null || t.Round >= t.rounds) return;
            t.GameId = NewGame(5, t.distance, t.difficulty_level, t.gender, t.tournament_id).Id;
            t.Round++;
            foreach (var e in g.Entries) Join(games.Find(x => x.Id == t.GameId), U(e)).Round = t.Round;
        }

        Entry Join(Game g, User u)
        {
            var e = g.Entries.Find(x => x.UserId == u.Id);
            if (e == null) g.Entries.Add(e = new Entry { Id = ++entrySeq, UserId = u.Id });
            return e;
        }

        /// <summary>Saved runs of games of the asked distance, difficulty and gender.</summary>
        IEnumerable<(Game g, Entry e)> Results(Dictionary<string, string> p)
        {
            return from g in games
                   where g.Distance == I(p, "distance") && g.Difficulty == I(p, "difficulty_level") && g.Gender == I(p, "gender")
                   from e in g.Entries where e.Saved select (g, e);
        }
    }
}
