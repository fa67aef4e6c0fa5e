// Plain stand-in for the game's server: the data file (data.json). The JSON shapes sent to the client
// are the game's own DataClass and SongData, linked from src/.
using System;
using System.Collections.Generic;
using System.IO;
using DataClass;
using LitJson;

namespace GameServer
{
    // ---- The data file ----

    /// <summary>A song of the data file: its catalogue entry plus the chart of each mode (1 4-key, 2 5-key, 3 hard).</summary>
    internal class Song : SongConfigInfo
    {
        public SongData chart1;
        public SongData chart2;
        public SongData chart3;

        public bool HasMode(int mode)
        {
            return (mode == 1 && key4) || (mode == 2 && key5) || (mode == 3 && difficult);
        }

        public SongData ChartOf(int mode)
        {
            return mode == 1 ? chart1 : mode == 2 ? chart2 : mode == 3 ? chart3 : null;
        }

        public string ChartUrl(int mode)
        {
            return mode == 1 ? songLetter1URL : mode == 2 ? songLetter2URL : mode == 3 ? songLetter3URL : null;
        }

        public SongConfigInfo Info(bool collected)
        {
            return new SongConfigInfo
            {
                id = id, url = url, name = name, artist = artist, time = time, maxDifficulty = maxDifficulty,
                type = type, isCollect = collected, songLetter1URL = songLetter1URL, songLetter2URL = songLetter2URL,
                songLetter3URL = songLetter3URL, key4 = key4, key5 = key5, difficult = difficult,
                newSong = newSong, hotSong = hotSong,
            };
        }
    }

    /// <summary>An item: its config entry plus a name and a category (1 dress, 2 ornament).</summary>
    internal class Item : ItemConfigInfo
    {
        public string name;
        public int category;
    }

    internal class Goods
    {
        public string goodsID;
        public string itemID;
        public bool isNew;
        public int time1;
        public int cost1;
        public int time2;
        public int cost2;
        public int time3;
        public int cost3;
    }

    internal class BagEntry
    {
        public string itemID;
        public int num;
        public int time;
        public bool isUsing;
    }

    /// <summary>An account: the UserInfo fields, an optional phone login, its bag; collected songs are kept in memory.</summary>
    internal class Account : UserInfo
    {
        public string phone;
        public string password;
        public List<BagEntry> bag;
        public HashSet<string> collected = new HashSet<string>();

        /// <param name="httpBase">makes a relative icon path an absolute URL on this server</param>
        public UserInfo ToUserInfo(string httpBase)
        {
            string iconUrl = icon;
            if (!string.IsNullOrEmpty(iconUrl) && !iconUrl.Contains("://"))
            {
                iconUrl = httpBase + iconUrl;
            }
            return new UserInfo
            {
                id = id, gender = gender, experience = experience, nickName = nickName, icon = iconUrl,
                score = score, level = level, constellation = constellation, coin = coin, openId = openId,
            };
        }
    }

    internal class DataFile
    {
        public string minVersion;
        public string apkTV_URL;
        public int catalogPageSize;
        public int bagPageSize;
        public string notice;
        public string defaultIcon;
        public ConfigInfo config;
        public List<Song> songs;
        public List<Item> items;
        public List<Goods> market;
        public List<Account> accounts;

        public static DataFile Load(string path)
        {
            DataFile data = JsonMapper.ToObject<DataFile>(File.ReadAllText(path));
            if (data.config == null || data.songs == null || data.songs.Count == 0 || data.accounts == null || data.accounts.Count == 0)
            {
                throw new InvalidDataException(path + ": config, songs and accounts are required");
            }
            data.items = data.items ?? new List<Item>();
            data.market = data.market ?? new List<Goods>();
            data.catalogPageSize = Math.Max(1, data.catalogPageSize);
            data.bagPageSize = Math.Max(1, data.bagPageSize);
            data.config.roomListPageSize = Math.Max(1, data.config.roomListPageSize);
            foreach (Song song in data.songs)
            {
                for (int mode = 1; mode <= 3; mode++)
                {
                    if (song.HasMode(mode) && (song.ChartOf(mode) == null || string.IsNullOrEmpty(song.ChartUrl(mode))))
                    {
                        throw new InvalidDataException(path + ": song " + song.id + " offers mode " + mode + " but has no chart" + mode + " or songLetter" + mode + "URL");
                    }
                }
            }
            foreach (Account account in data.accounts)
            {
                account.bag = account.bag ?? new List<BagEntry>();
            }
            return data;
        }

        public Song FindSong(string id)
        {
            return songs.Find(s => s.id == id);
        }

        public Item FindItem(string id)
        {
            return items.Find(i => i.id == id);
        }
    }
}
