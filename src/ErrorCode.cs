/*
 * Maps numeric codes to Chinese messages. Init fills a static dictionary, and GetError looks codes
 * up in it. Code 100 is the only positive entry; the negative codes cover both failures and
 * notices, grouped roughly by range.
 */
using UnityEngine;
using System.Collections.Generic;

public class ErrorCode{
    /// <summary>
    /// Filled only by Init. Dictionary.Add rejects keys that already exist, so a second call to
    /// Init throws ArgumentException on 100. Some codes share the same text (-99 and -2014, -1001
    /// and -2010), so a message cannot be traced back to a single code.
    /// </summary>
    private static Dictionary<int, string> dic = new Dictionary<int, string>();
    /// <summary>
    /// 初始化错误码字符串
    /// </summary>
    public static void Init()
    {

        //100 发送成功
        dic.Add(100, "发送成功");

		//-98 敬请期待.
		dic.Add(-98, "敬请期待");

		//-99 服务器过期.
		dic.Add(-99, "版本过期");

		//-100 是否是房主.
		dic.Add(-100, "只有房主才有权限执行此操作");

		//-101 断开连接.
		dic.Add(-101, "断开连接");
        
		//-102 重置密码已发送.
		dic.Add(-102, "重置密码已发送，请稍后.");

		//-1001 
		dic.Add(-1001, "密码错误");
        //-1002 
        dic.Add(-1002, "用户不存在");
		//-1003 
		dic.Add(-1003, "电话号码不存在");
        //-1004
        dic.Add(-1004, "用户已登录");

        //-2001
        dic.Add(-2001, "等待其他玩家准备...");
		//-2002
		dic.Add(-2002, "玩家歌曲下载中...");
        //-2003
        dic.Add(-2003, "房间已满");
        //-2004
        dic.Add(-2004, "游戏进行中，无法加入房间");
        //-2005
        dic.Add(-2005, "没有找到歌曲");

        //-8001
        dic.Add(-8001, "账号已在其它地方登录");


        //-1 请确认密码
        dic.Add(-1 , "请确认密码");
        //-2 验证码已发送
        dic.Add(-2, "验证码已发送");
        //-3 验证码正在发送中，请稍后。
        dic.Add(-3, "验证码正在发送中，请稍后。");
        //-4 断开连接，重新链接。
        dic.Add(-4, "断开连接，重新链接。");

		//-2006 手机号码错误.
		dic.Add(-2006, "手机号码错误");
		//-2007 验证码错误.
		dic.Add(-2007, "验证码错误");
		//-2008 序列号错误.
		dic.Add(-2008, "序列号错误");
		//-2009 注册失败.
		dic.Add(-2009, "注册失败");
		//-2010 密码错误.
		dic.Add(-2010, "密码错误");
		//-2011 手机号码已被注册.
        dic.Add(-2011, "手机号码已被注册");
        //-2012 短信验证码已发送.
        dic.Add(-2012, "短信验证码已发送，请一分钟后再发送。");
		//-2013 激活码已被使用过.
		dic.Add(-2013, "激活码已被使用过。");
        //-2014 版本过期
        dic.Add(-2014, "版本过期");
        //-2015 登录失败
        dic.Add(-2015, "登录失败，请重新尝试。");
		//-2016 昵称已使用
		dic.Add(-2016, "昵称已使用");
        //-2017 登录连接超时
        dic.Add(-2017, "登录连接超时");
        //-2018 昵称有敏感词
        dic.Add(-2018, "昵称有敏感词");
		//-2019 用户已注册.
		dic.Add(-2019, "用户已注册");

		//-4005 激活成功，请登录游戏
		dic.Add(-4005, "激活成功，请登录游戏");
		//-4006 歌曲获取中，请等待
		dic.Add(-4006, "歌曲获取中，请等待........");
		//-4007 游戏升级失败，请重新升级
		dic.Add(-4007, "游戏升级失败，请重新升级");
		//-4008 版本过旧，请手动下载1.07以上版本
		dic.Add(-4008, "版本过旧，请手动下载1.07以上版本");


		//-3001 用户尚未注册.
		dic.Add(-3001,"用户尚未注册");

		//-4001 服务器重启中.
		dic.Add(-4001, "服务器重启中,稍后请重启游戏");
        //-4002
        dic.Add(-4002, "请选择舞台");
        //-4003
        dic.Add(-4003, "请选择模式");
        //-4004
        dic.Add(-4004, "请选择歌曲");


    }
    /// <summary>
    /// 根据错误码获取错误字符串
    /// </summary>
    /// <param name="errorID"></param>
    /// <returns></returns>
    public static string GetError(int errorID)
    {
        // Unknown codes fall through to a log line and an empty string instead of an exception.
        // This includes every code if Init has not run yet; for example, GetError(-5) returns an
        // empty string.
        if (dic.ContainsKey(errorID))
        {
            return dic[errorID];
        }
        Debug.Log("errorID:" + errorID + " don't exist");
        return string.Empty;
    }
}
