// Plain stand-in for the game's server: rooms (hall list, create, join, leave, song/mode/stage
// choice), the bag and market lists, and a round (5001 start → 5003 → 5004 → scores → 5011).
// Everything here runs under the server's lock.
using System;
using DataClass;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GameServer
{
    internal class Room
    {
        public string Id;
        public int Level;
        public string Password;
        public readonly List<Session> Members = new List<Session>(); // Members[0] is the host
        public RoomDetail Detail;
        public bool Playing;
        public bool Closed;
        public int Seq;     // bumped whenever song or mode changes; a member is loaded when its LoadedSeq equals it
        public int Round;   // bumped at each start, so stale round timers do nothing
    }

    public partial class Server
    {
        const int MaxMembers = 5;
        readonly List<Room> rooms = new List<Room>();
        int nextRoomId = 1001;

        IEnumerable<Session> Others(Room room, Session s)
        {
            return room.Members.Where(m => m != s).ToList();
        }

        void ToAll(Room room, int cmd, Msg msg)
        {
            foreach (Session m in room.Members.ToList())
            {
                Send(m, cmd, msg);
            }
        }

        // ---------------------------------------------------------------- hall

        /// <summary>The rooms of one hall level as the list shows them; index is the 1-based position (minus `indexBase`).</summary>
        List<RoomInfo> RoomInfos(int level, int page, int indexBase, out int totalPage)
        {
            List<Room> ofLevel = rooms.Where(r => r.Level == level).ToList();
            List<RoomInfo> all = ofLevel.Select((r, i) => new RoomInfo
            {
                id = r.Id,
                password = r.Password,
                index = i + 1 - indexBase,
                createrName = r.Members[0].Account.nickName,
                isPlaying = r.Playing,
                difficulty = r.Detail.difficulty,
                // One char per seat: '1' male (gender 0), '2' female, '0' empty; taken seats first.
                playerState = string.Concat(r.Members.Select(m => m.Account.gender == 0 ? '1' : '2')).PadRight(MaxMembers, '0'),
            }).ToList();
            return Page(all, page, data.config.roomListPageSize, out totalPage);
        }

        void RoomList(Session s, int level, int stageScreen, int page, bool free)
        {
            s.HallLevel = level;
            s.HallPage = page;
            int total;
            List<RoomInfo> list = RoomInfos(level, page, 0, out total);
            Send(s, 2002, M().Int(0).Int(level).Int(stageScreen).Int(page).Int(total).Bool(free).Json(list));
        }

        /// <summary>2002001 to every logged-in player not in a room. DataCenter adds 1 to each index, so these are 0-based.</summary>
        void PushHall()
        {
            foreach (Session s in sessions.Where(x => x.Account != null && x.Room == null).ToList())
            {
                int total;
                Send(s, 2002001, M().Int(0).Json(RoomInfos(s.HallLevel, s.HallPage, 1, out total)));
            }
        }

        void CreateRoom(Session s, int level, string password)
        {
            if (s.Account == null)
            {
                Send(s, 2004, M().Int(NoUser).Str("{}"));
                return;
            }
            LeaveRoom(s, false);
            Room room = new Room { Id = (nextRoomId++).ToString(), Level = level, Password = password ?? "" };
            // A new room starts on the first song of the catalogue: the client looks the room's song up when a player joins.
            room.Detail = new RoomDetail { id = room.Id, userID = s.Account.id, songID = data.songs[0].id, songName = data.songs[0].name };
            room.Members.Add(s);
            rooms.Add(room);
            s.Room = room;
            s.LoadedSeq = -1;
            Send(s, 2004, M().Int(0).Json(room.Detail));
            PushHall();
        }

        void JoinRoom(Session s, string roomId)
        {
            Room room = rooms.Find(r => r.Id == roomId);
            int status = s.Account == null ? NoUser
                : room == null ? RoomPlaying
                : room == s.Room ? 0
                : room.Playing ? RoomPlaying
                : room.Members.Count >= MaxMembers ? RoomFull
                : 0;
            if (status < 0)
            {
                Send(s, 2006, M().Int(status).Str("{}").Str("[]"));
                return;
            }
            if (room != s.Room)
            {
                LeaveRoom(s, false);
                foreach (Session m in room.Members.ToList())
                {
                    Send(m, 2007, M().Int(0).Json(User(s)));
                }
                room.Members.Add(s);
                s.Room = room;
                s.LoadedSeq = -1;
            }
            List<UserInfo> others = Others(room, s).Select(User).ToList();
            Send(s, 2006, M().Int(0).Json(room.Detail).Json(others));
            PushHall();
        }

        /// <summary>Leaves the room (2008, logout, kick or disconnect): 2010 to the rest, a new host if needed, an empty room goes.</summary>
        void LeaveRoom(Session s, bool reply)
        {
            Room room = s.Room;
            if (room == null)
            {
                if (reply)
                {
                    Send(s, 2009, M().Int(0));
                }
                return;
            }
            bool wasHost = room.Members[0] == s;
            UserInfo leaver = User(s);
            room.Members.Remove(s);
            s.Room = null;
            if (reply)
            {
                Send(s, 2009, M().Int(0));
            }
            if (room.Members.Count == 0)
            {
                room.Closed = true;
                rooms.Remove(room);
            }
            else
            {
                ToAll(room, 2010, M().Int(0).Json(leaver));
                if (wasHost)
                {
                    room.Detail.userID = room.Members[0].Account.id;
                    Write("room " + room.Id + ": host is now " + room.Members[0]);
                    ToAll(room, 2018, M().Int(0).Json(room.Detail));
                }
            }
            PushHall();
        }

        // ---------------------------------------------------------------- song, mode and stage (host)

        /// <summary>Status for a host-only change, 0 if allowed.</summary>
        int HostCheck(Session s)
        {
            if (s.Room == null || s.Room.Members[0] != s)
            {
                return NotHost;
            }
            return s.Room.Playing ? RoomPlaying : 0;
        }

        void SetSong(Room room, Song song)
        {
            room.Detail.songID = song.id;
            room.Detail.songName = song.name;
            room.Detail.difficulty = 0;
            room.Detail.songMode = 0;
            room.Detail.isRandom = false;
            room.Seq++;
        }

        void ChangeSong(Session s, string songId)
        {
            Song song = data.FindSong(songId);
            int status = HostCheck(s);
            if (status == 0 && song == null)
            {
                status = NoSong;
            }
            if (status < 0)
            {
                Send(s, 2015, M().Int(status));
                return;
            }
            SetSong(s.Room, song);
            Send(s, 2015, M().Int(0));
            foreach (Session m in Others(s.Room, s))
            {
                Send(m, 2018, M().Int(0).Json(s.Room.Detail));
            }
            PushHall();
        }

        /// <summary>2016 [str kind1, str kind2]: kind1 tottal/recommend/collect, kind2 tottal/chinese/english/japanese/other (SongPanelKind1/2.Type names).</summary>
        void RandomSong(Session s, string kind1, string kind2)
        {
            int status = HostCheck(s);
            List<Song> candidates = data.songs.Where(song =>
                (kind1 != "recommend" || song.hotSong || song.newSong)
                && (kind1 != "collect" || (s.Account != null && s.Account.collected.Contains(song.id)))
                && (kind2 != "chinese" || song.type == 1)
                && (kind2 != "english" || song.type == 2)
                && (kind2 != "japanese" || song.type == 3)
                && (kind2 != "other" || song.type == 4)).ToList();
            if (status == 0 && candidates.Count == 0)
            {
                status = NoSong;
            }
            if (status < 0)
            {
                Send(s, 2017, M().Int(status));
                return;
            }
            SetSong(s.Room, candidates[Random.Shared.Next(candidates.Count)]);
            s.Room.Detail.isRandom = true;
            Send(s, 2017, M().Int(0));
            ToAll(s.Room, 2018, M().Int(0).Json(s.Room.Detail));
            PushHall();
        }

        /// <summary>7095: the host picked a mode (1 4-key, 2 5-key, 3 hard). Every member, the host included, gets 7096 and fetches that chart.</summary>
        void ChangeModeOrSong(Session s, int mode, string songId)
        {
            Song song = data.FindSong(songId);
            int status = HostCheck(s);
            if (status == 0 && song == null)
            {
                status = NoSong;
            }
            if (status == 0 && !song.HasMode(mode))
            {
                status = ChooseMode;
            }
            if (status < 0)
            {
                Send(s, 7096, M().Int(status));
                return;
            }
            Room room = s.Room;
            if (room.Detail.songID != song.id)
            {
                SetSong(room, song);
            }
            room.Detail.difficulty = mode;
            room.Detail.songMode = mode;
            room.Seq++;
            ToAll(room, 7096, M().Int(0).Int(mode).Str(song.id));
            PushHall();
        }

        /// <summary>2019: stage 1 big, 2 small; 2020 to every member (non-hosts show it in UINotHosterPanel).</summary>
        void ChangeStage(Session s, int stage)
        {
            int status = HostCheck(s);
            if (status == 0 && stage != 1 && stage != 2)
            {
                status = ChooseStage;
            }
            if (status < 0)
            {
                Send(s, 2020, M().Int(status).Int(stage));
                return;
            }
            s.Room.Detail.stageIndex = stage;
            ToAll(s.Room, 2020, M().Int(0).Int(stage));
        }

        /// <summary>2011: this member has the current chart and song.</summary>
        void SongLoaded(Session s)
        {
            if (s.Room == null)
            {
                Send(s, 2012, M().Int(NotHost));
                return;
            }
            s.LoadedSeq = s.Room.Seq;
            Send(s, 2012, M().Int(0));
        }

        void CollectSong(Session s, string songId, bool collect)
        {
            int status = s.Account == null ? NoUser : data.FindSong(songId) == null ? NoSong : 0;
            if (status == 0)
            {
                if (collect)
                {
                    s.Account.collected.Add(songId);
                }
                else
                {
                    s.Account.collected.Remove(songId);
                }
            }
            Send(s, 6002, M().Int(status).Str(songId).Bool(collect));
        }

        // ---------------------------------------------------------------- bag and market

        /// <summary>2023 [type 0 all / 1 dress / 2 ornament, group, page].</summary>
        void BagInfo(Session s, int type, int group, int page)
        {
            if (s.Account == null)
            {
                Send(s, 2024, M().Int(NoUser).Int(type).Int(group).Str("[]").Int(page).Int(1).Int(0));
                return;
            }
            List<BagItemInfo> all = new List<BagItemInfo>();
            foreach (BagEntry entry in s.Account.bag)
            {
                Item item = data.FindItem(entry.itemID);
                if (item != null && (type == 0 || item.category == type))
                {
                    all.Add(new BagItemInfo { id = item.id, name = item.name, icon = item.iconURL, num = entry.num, time = entry.time, isUsing = entry.isUsing });
                }
            }
            int total;
            List<BagItemInfo> list = Page(all, page, data.bagPageSize, out total);
            Send(s, 2024, M().Int(0).Int(type).Int(group).Json(list).Int(page).Int(total).Int(s.Account.bag.Count));
        }

        /// <summary>2025 [type 0 all / 1 new / 2 dress / 3 ornament, page].</summary>
        void MarketInfo(Session s, int type, int page)
        {
            List<MarketItemInfo> all = new List<MarketItemInfo>();
            foreach (Goods g in data.market)
            {
                Item item = data.FindItem(g.itemID);
                if (item != null && (type == 0 || (type == 1 && g.isNew) || item.category == type - 1 && type >= 2))
                {
                    all.Add(new MarketItemInfo
                    {
                        itemID = item.id, goodsID = g.goodsID, name = item.name, icon = item.iconURL, isNew = g.isNew,
                        time1 = g.time1, cost1 = g.cost1, time2 = g.time2, cost2 = g.cost2, time3 = g.time3, cost3 = g.cost3,
                    });
                }
            }
            int total;
            List<MarketItemInfo> list = Page(all, page, data.bagPageSize, out total);
            Send(s, 2026, M().Int(0).Int(type).Json(list).Int(page).Int(total));
        }

        // ---------------------------------------------------------------- a round

        /// <summary>5001 (host): checks song, mode, stage and that every member has loaded them (2011); then 5003, and 5004 after GameBeginDelayMs.</summary>
        void CreateGame(Session s)
        {
            int status = HostCheck(s);
            Room room = s.Room;
            if (status == 0)
            {
                status = string.IsNullOrEmpty(room.Detail.songID) ? ChooseSong
                    : room.Detail.difficulty == 0 ? ChooseMode
                    : room.Detail.stageIndex == 0 ? ChooseStage
                    : room.Members.Any(m => m.LoadedSeq != room.Seq) ? SongsLoading
                    : 0;
            }
            Send(s, 5002, M().Int(status));
            if (status < 0)
            {
                return;
            }
            SongData chart = data.FindSong(room.Detail.songID).ChartOf(room.Detail.difficulty);
            int mode = room.Detail.difficulty;
            room.Playing = true;
            int round = ++room.Round;
            foreach (Session m in room.Members)
            {
                m.Score = 0;
            }
            ToAll(room, 5003, M().Int(0));
            PushHall();
            Write("room " + room.Id + ": round " + round + " of " + room.Detail.songID + " mode " + mode + ", begins in " + GameBeginDelayMs + " ms, lasts " + chart.length + " ms");
            Later(GameBeginDelayMs, () =>
            {
                if (room.Closed || room.Round != round)
                {
                    return;
                }
                ToAll(room, 5004, M().Int(0));
                Later(chart.length, () => EndRound(room, round, mode));
            });
        }

        /// <summary>Runs an action under the lock after a delay, unless the server has stopped.</summary>
        void Later(int ms, Action action)
        {
            Task.Delay(Math.Max(0, ms)).ContinueWith(_ =>
            {
                if (!running)
                {
                    return;
                }
                lock (gate)
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        Write("error in timer: " + e.Message);
                    }
                }
            });
        }

        /// <summary>The song's length has passed since 5004: 5011 to each member with its rank and coins, then 2029 (its coins changed).</summary>
        void EndRound(Room room, int round, int mode)
        {
            if (room.Closed || room.Round != round || !room.Playing)
            {
                return;
            }
            room.Playing = false;
            room.Detail.difficulty = 0;  // the mode is chosen again for the next round (GameController.GameEndHandler)
            room.Detail.songMode = 0;
            room.Seq++;
            List<Session> members = room.Members.ToList();
            Dictionary<Session, int> coins = new Dictionary<Session, int>();
            foreach (Session m in members)
            {
                coins[m] = Math.Max(0, m.Score) / 10;
                m.Account.coin += coins[m];
            }
            foreach (Session m in members)
            {
                int rank = 1 + members.Count(o => o.Score > m.Score);
                List<UserInfo> mates = members.Where(o => o != m).Select(User).ToList();
                Send(m, 5011, M().Int(0).Int(m.Account.level).Int(rank).Int(coins[m]).Int(m.Score).Int(mode)
                    .Json(room.Detail).Json(mates));
                Send(m, 2029, M().Int(0).Json(User(m)));
            }
            Write("room " + room.Id + ": round " + round + " ended");
            PushHall();
        }

        /// <summary>5005 [score, nice, cool, great, perfect, miss]: keeps the latest score; 5007 to the others.</summary>
        void SendScore(Session s, int score, int nice, int cool, int great, int perfect, int miss)
        {
            if (s.Room == null)
            {
                Send(s, 5006, M().Int(NotHost));
                return;
            }
            s.Score = score;
            Send(s, 5006, M().Int(0));
            foreach (Session m in Others(s.Room, s))
            {
                Send(m, 5007, M().Int(0).Str(s.Account.id).Int(score));
            }
        }

        /// <summary>5008: this player stumbled; 5010 to the others.</summary>
        void MissAction(Session s)
        {
            if (s.Room == null)
            {
                Send(s, 5009, M().Int(NotHost));
                return;
            }
            Send(s, 5009, M().Int(0));
            foreach (Session m in Others(s.Room, s))
            {
                Send(m, 5010, M().Int(0).Str(s.Account.id));
            }
        }
    }
}
