/*
 * Builds the Login level's controller and panels with Scene.Build, giving each its object name,
 * parent transform and a list of field names, then wires them to each other by assigning fields
 * directly or through Scene.Set. It then hides what the level starts hidden and lays out focus
 * movement with Row and Column. The controller's GameObject is activated only at the end, after
 * every reference is in place. Scan does the phone's part: it thresholds a QR texture to black and
 * white, decodes the URL with ZXing and requests it with the given query.
 */
using System;
using System.Net.Http;
using System.Reflection;
using UnityEngine;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;
using static GameTest;

/// <summary>
/// The "Login" level's objects as its scene holds them: LoginController with the login panel (guest
/// and user button panels, WeChat QR box, avatar and name), the register panel (sex choice, register
/// QR, activation with its on-screen keyboard, step tips), and the references they share.
/// </summary>
public class LoginScene
{
    /// <summary>Names of the on-screen keyboard's keys, in one row right of the "123" key.</summary>
    static readonly string[] Keys = { "A_key", "B_key", "1_key", "2_key", "backe_key", "C_key" };

    public UILoginPanel LoginPanel;
    public UINotLoginBtnPanel GuestBtns;
    public UIUserButtonPanel UserBtns;
    public UIRegisterPanel RegisterPanel;
    public UIActivePanel ActivePanel;
    public UITexture LoginQRCode;
    public UITexture RegisterQRCode;
    public UILabel Notice;
    public UILabel NameLab;
    public UILabel StepLab;
    public UILabel ActiveCode;
    public GameObject LoginTips;

    public static LoginScene Build()
    {
        LoginScene s = new LoginScene();
        LoginController c = Scene.Build<LoginController>("LoginController", null, "m_uiLoginPanel", "m_uiRegisterPanel",
            "m_userBtns", "m_gusterBtns", "m_loginTips", "m_registerQRCode", "m_headTex", "m_nameLab", "m_selectSexModle", "m_existGamePanel");
        // Hidden returns its argument, so the QR box is stored and hidden in one step.
        s.LoginQRCode = Hidden(Get<UITexture>(c, "m_loginQRCode"));
        s.Notice = Get<UILabel>(c, "m_noticeLab");

        UILoginPanel login = Child(Scene.Build<UILoginPanel>("LoginPanel", c.transform, "m_guestBtn", "m_userBtn", "m_selectSexModle"));
        UINotLoginBtnPanel guest = Scene.Build<UINotLoginBtnPanel>("GuestBtns", login.transform);
        UIUserButtonPanel user = Scene.Build<UIUserButtonPanel>("UserBtns", login.transform, "m_gusterPanel", "m_uiLoginPanel");
        UIRegisterPanel register = Scene.Build<UIRegisterPanel>("RegisterPanel", c.transform, "m_SelectSexPanel", "m_activePanel", "m_registTipsPanel");
        SelectSexModle sex = Child(Scene.Build<SelectSexModle>("SelectSexPanel", register.transform));
        UIActivePanel active = Scene.Build<UIActivePanel>("ActivePanel", register.transform, "m_activeCodeInput");
        UIRegistTips tips = Child(Scene.Build<UIRegistTips>("RegistTips", register.transform));
        s.LoginPanel = login;
        s.GuestBtns = guest;
        s.UserBtns = user;
        s.RegisterPanel = register;
        s.ActivePanel = active;
        s.LoginTips = Hidden(login.m_loginTips);
        s.NameLab = Get<UILabel>(login, "m_nameLab");
        s.RegisterQRCode = Hidden(Get<UITexture>(register, "m_registerQRCode"));
        s.StepLab = Get<UILabel>(tips, "m_stepLab");
        // This label is also set as the active panel's m_activeCodeInput below, so the code the
        // keys type and the text the tests read are one object.
        s.ActiveCode = Get<UIInputCol>(active, "m_uiInputCol").m_contentLable;

        c.m_uiLoginPanel = login.gameObject;
        c.m_uiRegisterPanel = register.gameObject;
        // Chained assignments make the controller and the login panel hold the same GameObjects.
        c.m_gusterBtns = login.m_guestBtn = guest.gameObject;
        c.m_userBtns = login.m_userBtn = user.gameObject;
        c.m_loginTips = login.m_loginTips;
        Scene.Set(c, "m_headTex", Get<UITexture>(login, "m_headTex"));
        Scene.Set(c, "m_nameLab", s.NameLab);
        Scene.Set(c, "m_selectSexModle", sex);
        Scene.Set(login, "m_selectSexModle", sex);
        Scene.Set(c, "m_registerQRCode", s.RegisterQRCode);
        Scene.Set(c, "m_existGamePanel", Hidden(Get<GameObject>(user, "m_existGamePanel")));
        Scene.Set(user, "m_gusterPanel", guest.gameObject);
        Scene.Set(user, "m_uiLoginPanel", login);
        register.m_SelectSexPanel = sex.gameObject;
        register.m_activePanel = active.gameObject;
        register.m_registTipsPanel = tips.gameObject;
        Scene.Set(active, "m_activeCodeInput", s.ActiveCode);

        // Dialogs start closed; the focus moves along the buttons as laid out on screen.
        Hidden(guest.m_ExistPanel);
        Hidden(guest.m_aboutPanel);
        Hidden(Get<GameObject>(user, "m_ExistPanel"));
        Hidden(Get<GameObject>(user, "m_userAboutPanel"));
        // The order is the on-screen order that LoginTests' arrow presses count on: from the start
        // button, one Down reaches login and two reach register.
        Column(guest.m_gusterStartBtn, guest.m_gusterLoginBtn, guest.m_gusterRegisterBtn, guest.m_gusterAboutBtn);
        Row(guest.m_sureExistPanelBtn, guest.m_cancelExistPanelBtn);
        Column(Get<DanceButton>(user, "m_startGameBtn"), Get<DanceButton>(user, "m_exitBtn"), Get<DanceButton>(user, "m_AboutBtn"));
        Row(Get<DanceButton>(user, "m_sureBtn"), Get<DanceButton>(user, "m_cancelBtn"));
        Row(Get<DanceButton>(user, "m_existSureBtn"), Get<DanceButton>(user, "m_existCancelBtn"));

        DanceButton[] keys = Get<DanceButton[]>(active, "m_keyBoardBtns");
        DanceButton confirm = Get<DanceButton>(active, "m_activBtn_E");
        for (int i = 0; i < keys.Length; i++)
        {
            keys[i].gameObject.name = Keys[i];
            // Down from any key moves to the confirm button.
            keys[i].myDownButton = confirm;
        }
        // "123" comes first, so one Right from it focuses A, then B, then 1.
        Row(Concat(Get<DanceButton>(active, "m_123Btn"), keys));
        Row(confirm, Get<DanceButton>(active, "m_cancelBtn_E"));

        // Activated last, once every field it uses has been set.
        c.gameObject.SetActive(true);
        return s;
    }

    /// <summary>The phone's scan: reads the URL drawn in a QR texture and opens it with the WeChat profile given.</summary>
    public static string Scan(UITexture qrCode, string query)
    {
        Texture2D tex = (Texture2D)qrCode.mainTexture;
        byte[] gray = new byte[tex.width * tex.height];
        for (int y = 0; y < tex.height; y++)
        {
            for (int x = 0; x < tex.width; x++)
            {
                // Each pixel becomes pure white or black by its red channel: r 0.6 gives 255, r
                // 0.5 gives 0.
                gray[y * tex.width + x] = tex.GetPixel(x, y).r > 0.5f ? (byte)255 : (byte)0;
            }
        }
        LuminanceSource source = new RGBLuminanceSource(gray, tex.width, tex.height, RGBLuminanceSource.BitmapFormat.Gray8);
        string url = new QRCodeReader().decode(new BinaryBitmap(new HybridBinarizer(source))).Text;
        using (HttpClient http = new HttpClient())
        {
            // The query is appended as is, so it must begin with "?" and be escaped already; the
            // call blocks until the response arrives, and the body is discarded.
            http.GetStringAsync(url + query).GetAwaiter().GetResult();
        }
        return url;
    }

    /// <summary>
    /// Activates the component's GameObject and returns the component, so it can wrap a Build call.
    /// </summary>
    static T Child<T>(T component) where T : Component
    {
        component.gameObject.SetActive(true);
        return component;
    }

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static T Hidden<T>(T component) where T : Component
    {
        component.gameObject.SetActive(false);
        return component;
    }

    /// <summary>
    /// first goes to index 0 and the rest follow shifted by one.
    /// </summary>
    static DanceButton[] Concat(DanceButton first, DanceButton[] rest)
    {
        DanceButton[] all = new DanceButton[rest.Length + 1];
        all[0] = first;
        rest.CopyTo(all, 1);
        return all;
    }
}
