/*
 * Gathers fixed Chinese UI strings as public static fields, grouped under the hall, room, level
 * and user-info headings in their comments. They include category tabs, difficulty names, profile
 * words and the twelve zodiac signs.
 */
using UnityEngine;

public class ScreenInfo : MonoBehaviour
{
	/// <summary>
	/// These are static but not readonly, so any code can overwrite a label for every later reader.
	/// </summary>
	public static string Ren = "人";
	public static string De = "的";
	//大厅
	public static string WuTai = "舞台";
	public static string FangJian = "房间";

	public static string QuanBu = "全部";
	public static string HuaYu = "华语";
	public static string OuMei = "欧美";
	public static string RiHan = "日韩";
	public static string QiTa = "其他";
	public static string TuiJian = "推荐";
	public static string ShouCang = "收藏";

	//房间
	public static string GeQu = "歌曲";
	public static string SuiJi = "随机";
	public static string DeFen = "得分";

	//等级
	public static string JianDan = "简单";
	public static string ZhongDeng = "中等";
	public static string KunNan = "困难";

	//用户信息
	public static string Sui = "岁";
	public static string LiangNv = "靓女";
	public static string ShuaiGe = "帅哥";
	/// <summary>
	/// The twelve signs are listed in calendar order, starting with the one that covers early
	/// January.
	/// </summary>
	public static string MoJieZuo = "摩羯座";
	public static string ShuiPingZuo = "水瓶座";
	public static string ShuangYuZuo = "双鱼座";
	public static string BaiYangZuo = "白羊座";
	public static string JinNiuZuo = "金牛座";
	public static string ShuangZiZuo = "双子座";
	public static string JuXieZuo = "巨蟹座";
	public static string ShiZiZuo = "狮子座";
	public static string ChuNvZuo = "处女座";
	public static string TianChengZuo = "天秤座";
	public static string TianXieZuo = "天蝎座";
	public static string SheShouZuo = "射手座";
	public static string Tian = "天";
	public static string Hou = "后";
	public static string ShiXiao = "失效";
	public static string YongJiu = "永久";
	public static string YiGuoQi = "已过期";
	public static string PuTong = "普通";
	public static string DengJi = "等级"; 
}
