// Stand-in for the game's server: a plain TCP server on 127.0.0.1 that keeps accounts, outfits, rooms and
// battles in memory and answers the client scripts' messages. A frame is an
// Int32 body length then the body; the body is fields in order (string: Int32 byte count + UTF-8, int and
// float: 4 bytes each, all via BitConverter), the first being the message name. One log line per message
// in ("<-") and out ("->") on standard output.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    public class Server
    {
        // Seconds between two TimeNum messages, and a turret's life; tests may shorten them before Start.
        public double WaveSeconds = 10;
        public double TurretLifeSeconds = 20;
        public int Port { get; private set; }
        public float Version { get; }

        // The fields each request carries after its name: s string, i int, f float.
        static readonly Dictionary<string, string> Fields = new Dictionary<string, string>
        {
            ["Login"] = "ssf", ["Register"] = "ssf", ["HeatBeat"] = "", ["PlayerOutSkin"] = "",
            ["PlayerWeapon"] = "s", ["PlayerSkin"] = "s", ["PlayerFace"] = "s", ["PlayerHair"] = "s",
            ["PlayerHat"] = "s", ["PlayerBackAcc"] = "s", ["PlayerOverHeadAcc"] = "s", ["PlayerArmRUAcc"] = "s",
            ["GetRoomList"] = "fi", ["CreateRoom"] = "i", ["EnterRoom"] = "ii", ["GetRoomInfo"] = "",
            ["LeaveRoom"] = "", ["StartFight"] = "i", ["PlayerInfoList"] = "i", ["IsCreateBuild"] = "",
            ["CreateBuild"] = "i", ["UpdateUnitInfo"] = "ffffff", ["Shooting"] = "ffffffs", ["Hit"] = "sf",
            ["BigMonkey"] = "sfff", ["LaserGun"] = "sf", ["PlayerDash"] = "f", ["BuildCreateItem"] = "sffffff",
            ["ResetOwnHp"] = "f", ["AddHp"] = "ii", ["SheduleRevive"] = "i", ["RoleDie"] = "", ["RoleRevive"] = "",
            ["OneCollidePosition"] = "sfff", ["OneCollidePos"] = "sfff", ["LeaveFirght"] = "",
            ["LeaveOneFirght"] = "", ["Timeing"] = "", ["IsCreateFireGun"] = "", ["CreateFireGun"] = "i",
            ["OneToOneRoleDie"] = "", ["SetPlayerTime"] = "i", ["OneAgainGame"] = "",
        };

        class Account
        {
            public string Name, Password;
            public int BestTime;
            // Keyed by the message that sets the part ("PlayerWeapon", "PlayerFace", ...); empty means none.
            public Dictionary<string, string> Outfit = new Dictionary<string, string>();
        }

        class Client
        {
            public int Num;
            public Socket Socket;
            public Account Account;
            public Room Room;
            public float Hp;
            public string Id => Account != null ? Account.Name : "#" + Num;
        }

        class Room
        {
            public int Mode;
            public List<Client> Members = new List<Client>();
            public Battle Battle; // null while waiting
        }

        class Battle
        {
            public Room Room;
            public Dictionary<Client, int> Team = new Dictionary<Client, int>();
            public HashSet<Client> Dead = new HashSet<Client>();
            public HashSet<Client> Again = new HashSet<Client>();
            public List<object[]> Layout;
            public Timer Clock;
            public int Ticks, Turrets, TurretsUp;
            public Stopwatch Since = Stopwatch.StartNew();
        }

        readonly object _Lock = new object();
        readonly Dictionary<string, Account> _Accounts = new Dictionary<string, Account>();
        readonly List<Client> _Clients = new List<Client>();
        readonly List<Room> _Rooms = new List<Room>();
        readonly Random _Random = new Random();
        TcpListener _Listener;
        int _NextNum;

        public Server(int port, float version)
        {
            Port = port;
            Version = version;
        }

        public void Start()
        {
            _Listener = new TcpListener(IPAddress.Loopback, Port);
            _Listener.Start();
            Port = ((IPEndPoint)_Listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true, Name = "accept" }.Start();
        }

        public void Stop()
        {
            lock (_Lock)
            {
                _Listener.Stop();
                foreach (Room r in _Rooms) StopClock(r);
                foreach (Client c in _Clients) c.Socket.Close();
            }
        }

        void AcceptLoop()
        {
            while (true)
            {
                Socket socket;
                try { socket = _Listener.AcceptSocket(); }
                catch (Exception) { return; } // stopped
                Client c;
                lock (_Lock)
                {
                    c = new Client { Num = ++_NextNum, Socket = socket };
                    _Clients.Add(c);
                    Console.WriteLine("connected " + c.Id);
                }
                new Thread(() => Serve(c)) { IsBackground = true, Name = "client " + c.Num }.Start();
            }
        }

        void Serve(Client c)
        {
            string reason = "";
            try
            {
                using NetworkStream stream = new NetworkStream(c.Socket, false);
                byte[] lenBytes = new byte[4];
                while (true)
                {
                    stream.ReadExactly(lenBytes, 0, 4);
                    int len = BitConverter.ToInt32(lenBytes, 0);
                    if (len < 0 || len > 1 << 20) throw new InvalidDataException("bad frame length " + len);
                    byte[] body = new byte[len];
                    stream.ReadExactly(body, 0, len);
                    lock (_Lock) Handle(c, body);
                }
            }
            catch (Exception e)
            {
                reason = e is IOException ? "" : " (" + e.Message + ")"; // IOException: the peer closed
            }
            lock (_Lock)
            {
                Console.WriteLine("disconnected " + c.Id + reason);
                _Clients.Remove(c);
                LeaveRoom(c);
                c.Socket.Close();
            }
        }

        // ---- framing and logging ----

        static List<object> Decode(byte[] body)
        {
            List<object> f = new List<object>();
            int p = 0;
            string name = ReadString(body, ref p);
            if (name == null) return f;
            f.Add(name);
            Fields.TryGetValue(name, out string sig);
            foreach (char t in sig ?? "")
            {
                if (t == 's')
                {
                    string s = ReadString(body, ref p);
                    if (s == null) break;
                    f.Add(s);
                    continue;
                }
                if (p + 4 > body.Length) break;
                f.Add(t == 'i' ? BitConverter.ToInt32(body, p) : (object)BitConverter.ToSingle(body, p));
                p += 4;
            }
            return f;
        }

        static string ReadString(byte[] b, ref int p)
        {
            if (p + 4 > b.Length) return null;
            int n = BitConverter.ToInt32(b, p);
            if (n < 0 || p + 4 + n > b.Length) return null;
            string s = Encoding.UTF8.GetString(b, p + 4, n);
            p += 4 + n;
            return s;
        }

        static byte[] Encode(object[] fields)
        {
            MemoryStream body = new MemoryStream();
            foreach (object o in fields)
            {
                byte[] b = o is string s ? Encoding.UTF8.GetBytes(s) : o is int i ? BitConverter.GetBytes(i)
                    : BitConverter.GetBytes((float)o);
                if (o is string) body.Write(BitConverter.GetBytes(b.Length), 0, 4);
                body.Write(b, 0, b.Length);
            }
            return BitConverter.GetBytes((int)body.Length).Concat(body.ToArray()).ToArray();
        }

        static void Log(string dir, Client c, IEnumerable<object> fields)
        {
            Console.WriteLine(dir + " " + c.Id + " " + string.Join(" ", fields.Select(o =>
                o is string s ? (s.Length == 0 ? "\"\"" : s)
                : o is float x ? x.ToString("0.###", CultureInfo.InvariantCulture) : o.ToString())));
        }

        void Send(Client to, params object[] fields)
        {
            Log("->", to, fields);
            try { to.Socket.Send(Encode(fields)); }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { }
        }

        void SendAll(Room r, params object[] fields)
        {
            foreach (Client m in r.Members.ToList()) Send(m, fields);
        }

        void SendOthers(Client c, params object[] fields)
        {
            foreach (Client m in c.Room.Members.ToList())
                if (m != c) Send(m, fields);
        }

        // ---- messages ----

        void Handle(Client c, byte[] body)
        {
            List<object> f = Decode(body);
            if (f.Count == 0)
            {
                Console.WriteLine("<- " + c.Id + " (frame without a name, " + body.Length + " bytes)");
                return;
            }
            Log("<-", c, f);
            string name = (string)f[0];
            if (!Fields.TryGetValue(name, out string sig)) return; // not a message of the table
            for (int k = f.Count - 1; k < sig.Length; k++) f.Add(sig[k] == 's' ? "" : sig[k] == 'i' ? 0 : (object)0f);
            object[] a = f.ToArray();
            if (c.Account == null && name != "Login" && name != "Register") return; // only after a login
            Room r = c.Room;
            switch (name)
            {
                case "Login":
                case "Register":
                    Send(c, name, LoginOrRegister(c, name, (string)a[1], (string)a[2], (float)a[3]));
                    return;
                case "HeatBeat":
                    return;
                case "PlayerWeapon": case "PlayerSkin": case "PlayerFace": case "PlayerHair":
                case "PlayerHat": case "PlayerBackAcc": case "PlayerOverHeadAcc": case "PlayerArmRUAcc":
                    c.Account.Outfit[name] = (string)a[1];
                    return;
                case "PlayerOutSkin":
                    Send(c, name, c.Id, Part(c, "BackAcc"), Part(c, "Face"), Part(c, "Hair"), Part(c, "Hat"),
                        Part(c, "OverHeadAcc"), Part(c, "Skin"), Part(c, "Weapon"));
                    return;
                case "GetRoomList":
                {
                    c.Hp = (float)a[1];
                    List<object> reply = new List<object> { name };
                    List<Room> rooms = RoomsOf((int)a[2]);
                    reply.Add(rooms.Count);
                    foreach (Room room in rooms)
                    {
                        reply.Add(room.Members.Count);
                        reply.Add(room.Battle == null ? 1 : 2);
                    }
                    Send(c, reply.ToArray());
                    return;
                }
                case "CreateRoom":
                    if (r == null)
                    {
                        Room room = new Room { Mode = (int)a[1] };
                        room.Members.Add(c);
                        c.Room = room;
                        _Rooms.Add(room);
                    }
                    Send(c, name, r == null ? 0 : 1);
                    return;
                case "EnterRoom":
                {
                    List<Room> rooms = RoomsOf((int)a[2]);
                    int i = (int)a[1];
                    bool ok = r == null && i >= 0 && i < rooms.Count && rooms[i].Battle == null && rooms[i].Members.Count < 6;
                    if (ok)
                    {
                        rooms[i].Members.Add(c);
                        c.Room = rooms[i];
                    }
                    Send(c, name, ok ? 0 : 1);
                    return;
                }
                case "GetRoomInfo":
                    if (r == null) Send(c, name, 0);
                    else SendRoomInfo(r);
                    return;
                case "LeaveRoom":
                    Send(c, name, c.Id, r == null ? 1 : 0);
                    LeaveRoom(c);
                    return;
                case "StartFight":
                    if (r != null && r.Battle == null)
                    {
                        r.Battle = new Battle { Room = r };
                        for (int i = 0; i < r.Members.Count; i++) r.Battle.Team[r.Members[i]] = i % 2 + 1;
                        SendAll(r, "Fight");
                    }
                    return;
                case "LeaveFirght":
                case "LeaveOneFirght":
                    Send(c, name, c.Id, 0);
                    LeaveRoom(c);
                    return;
            }
            Battle b = r?.Battle;
            if (b == null) return; // the rest belong to a battle
            switch (name)
            {
                case "PlayerInfoList":
                    Send(c, name, 0);
                    Send(c, PlayerInfo(b));
                    return;
                case "IsCreateBuild":
                    Send(c, name, b.Layout == null ? 0 : 1);
                    if (b.Layout != null) foreach (object[] m in b.Layout) Send(c, m);
                    else b.Layout = MakeLayout(r.Mode);
                    return;
                case "CreateBuild":
                    if (b.Layout == null) b.Layout = MakeLayout(r.Mode);
                    Send(c, name, 0);
                    foreach (object[] m in b.Layout) SendAll(r, m);
                    return;
                case "UpdateUnitInfo":
                    SendOthers(c, name, c.Id, a[1], a[2], a[3], a[4], a[5], a[6]);
                    return;
                case "Shooting":
                    SendAll(r, name, c.Id, b.Team[c], a[1], a[2], a[3], a[4], a[5], a[6], a[7]);
                    return;
                case "Hit":
                    SendAll(r, name, c.Id, a[1], a[2]);
                    return;
                case "BigMonkey": case "LaserGun": case "OneCollidePosition": case "OneCollidePos":
                    SendAll(r, a);
                    return;
                case "PlayerDash":
                    SendAll(r, name, c.Id, a[1]);
                    return;
                case "BuildCreateItem":
                    SendAll(r, name, c.Id, a[1], a[2], a[3], a[4], a[5], a[6], a[7]);
                    return;
                case "ResetOwnHp":
                    SendOthers(c, name, c.Id, (int)(float)a[1]);
                    return;
                case "AddHp":
                    SendAll(r, name, c.Id, a[1], a[2]);
                    return;
                case "SheduleRevive":
                    SendAll(r, name, a[1], c.Id);
                    return;
                case "RoleDie":
                {
                    bool newly = b.Dead.Add(c);
                    SendOthers(c, name, c.Id);
                    int team = b.Team[c];
                    if (newly && r.Members.Where(m => b.Team[m] == team).All(b.Dead.Contains))
                        SendAll(r, "Result", team == 1 ? 2 : 1);
                    return;
                }
                case "RoleRevive":
                    b.Dead.Remove(c);
                    return;
                case "Timeing":
                    if (b.Clock == null)
                        b.Clock = new Timer(_ => Tick(b), null, TimeSpan.FromSeconds(WaveSeconds), TimeSpan.FromSeconds(WaveSeconds));
                    return;
                case "IsCreateFireGun":
                    Send(c, name, b.TurretsUp < 6 ? 0 : 1);
                    return;
                case "CreateFireGun":
                {
                    string gun = "gun_" + (10 + b.Turrets++);
                    b.TurretsUp++;
                    float half = HalfSize(r.Mode) - 2;
                    SendAll(r, name, (float)(_Random.NextDouble() * 2 - 1) * half, (float)(_Random.NextDouble() * 2 - 1) * half);
                    Task.Delay(TimeSpan.FromSeconds(TurretLifeSeconds)).ContinueWith(_ =>
                    {
                        lock (_Lock)
                        {
                            if (r.Battle != b || !_Rooms.Contains(r)) return;
                            b.TurretsUp--;
                            SendAll(r, "DestroyFireGun", "", gun);
                        }
                    });
                    return;
                }
                case "OneToOneRoleDie":
                {
                    bool newly = b.Dead.Add(c);
                    int dead = b.Dead.Count;
                    Send(c, name, c.Id, c.Account.BestTime, (int)b.Since.Elapsed.TotalSeconds / 10, 0, dead);
                    SendOthers(c, name, c.Id, r.Members[0] == c ? 1 : 0, 1, dead, r.Members.All(b.Dead.Contains) ? 2 : 1);
                    // The first to die has accepted a new run (its client shows againBtn selected, not clickable).
                    if (newly && dead == 1) { b.Again.Add(c); SendAll(r, "OneResult", 1, c.Id); }
                    return;
                }
                case "SetPlayerTime":
                    c.Account.BestTime = Math.Max(c.Account.BestTime, (int)a[1]);
                    return;
                case "OneAgainGame":
                    b.Again.Add(c);
                    if (r.Members.All(b.Again.Contains))
                    {
                        StopClock(r);
                        r.Battle = new Battle { Room = r, Team = b.Team };
                        SendAll(r, "Fight");
                    }
                    return;
            }
        }

        // Login and Register: 2 on a version mismatch; Login 0 when the name and password match, else 1;
        // Register 1 when the name is taken, else 0 with a new account.
        int LoginOrRegister(Client c, string request, string name, string password, float version)
        {
            if (version != Version) return 2;
            _Accounts.TryGetValue(name, out Account acc);
            if (request == "Login")
            {
                if (acc == null || acc.Password != password) return 1;
                c.Account = acc;
                return 0;
            }
            if (acc != null) return 1;
            acc = new Account { Name = name, Password = password };
            foreach (string part in new[] { "Weapon", "Skin", "Face", "Hair", "Hat", "BackAcc", "OverHeadAcc", "ArmRUAcc" })
                acc.Outfit["Player" + part] = part == "Weapon" ? "Empty_Weapon" : "";
            _Accounts[name] = acc;
            return 0;
        }

        static string Part(Client c, string part) => c.Account.Outfit["Player" + part];

        List<Room> RoomsOf(int mode) => _Rooms.Where(room => room.Mode == mode).ToList();

        void SendRoomInfo(Room r)
        {
            List<object> info = new List<object> { "GetRoomInfo", r.Members.Count };
            for (int i = 0; i < r.Members.Count; i++)
                info.AddRange(new object[] { r.Members[i].Id, i % 2 + 1, 0, 0, 0, Part(r.Members[i], "Weapon") });
            SendAll(r, info.ToArray());
        }

        // Drops the client from its room (and battle); the rest of a waiting room get GetRoomInfo, an
        // empty room is removed.
        void LeaveRoom(Client c)
        {
            Room r = c.Room;
            if (r == null) return;
            r.Members.Remove(c);
            c.Room = null;
            if (r.Members.Count == 0)
            {
                StopClock(r);
                _Rooms.Remove(r);
            }
            else if (r.Battle == null) SendRoomInfo(r);
        }

        void StopClock(Room r)
        {
            if (r.Battle != null && r.Battle.Clock != null) r.Battle.Clock.Dispose();
        }

        // The survival clock: TimeNum n every WaveSeconds; after n = 60, StopCreateGun and the clock stops.
        void Tick(Battle b)
        {
            lock (_Lock)
            {
                Room r = b.Room;
                if (r.Battle != b || !_Rooms.Contains(r) || b.Ticks >= 60) return;
                SendAll(r, "TimeNum", ++b.Ticks);
                if (b.Ticks < 60) return;
                SendAll(r, "StopCreateGun");
                b.Clock.Dispose();
            }
        }

        // PlayerInfo: per member id, team, isOwner, x, z, face, hair, hat, skin, weapon, backAcc, overHeadAcc,
        // hp. Team 1 stands on the west edge, team 2 on the east, spread along z.
        object[] PlayerInfo(Battle b)
        {
            Room r = b.Room;
            float x = HalfSize(r.Mode) - 2;
            List<object> info = new List<object> { "PlayerInfo", r.Members.Count };
            foreach (Client m in r.Members)
            {
                int team = b.Team[m];
                List<Client> mates = r.Members.Where(o => b.Team[o] == team).ToList();
                float z = 4 * mates.IndexOf(m) - 2 * (mates.Count - 1);
                info.AddRange(new object[] { m.Id, team, r.Members[0] == m ? 1 : 0, team == 1 ? -x : x, z,
                    Part(m, "Face"), Part(m, "Hair"), Part(m, "Hat"), Part(m, "Skin"), Part(m, "Weapon"),
                    Part(m, "BackAcc"), Part(m, "OverHeadAcc"), m.Hp });
            }
            return info.ToArray();
        }

        // Half the side of the square map: the 3v3 field is larger than the two-player ones.
        static int HalfSize(int mode) => mode == 3 ? 40 : 20;

        // The map layout, made from the mode: a 7 x 7 grid over the map, its cells taking turns as walls
        // (Build), big trees, common trees and item points; the prefab index (0-2) varies along the grid.
        static List<object[]> MakeLayout(int mode)
        {
            int step = HalfSize(mode) / 4;
            List<object>[] sets = { new List<object> { "Build" }, new List<object> { "BuildBigTree" },
                new List<object> { "BuildCommonTree" }, new List<object> { "Item" } };
            for (int i = -3; i <= 3; i++)
                for (int j = -3; j <= 3; j++)
                {
                    int kind = ((i + j) % 4 + 4) % 4;
                    if (kind < 3) sets[kind].Add(((2 * i - j) % 3 + 3) % 3);
                    sets[kind].Add(i * step);
                    sets[kind].Add(j * step);
                }
            return sets.Select(s =>
            {
                s.Insert(1, (s.Count - 1) / (s[0] as string == "Item" ? 2 : 3));
                return s.ToArray();
            }).ToList();
        }
    }
}
