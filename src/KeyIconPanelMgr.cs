using UnityEngine;
using DataClass;

/// <summary>
/// 箭头面板的管理类
/// </summary>
public class KeyIconPanelMgr : MonoBehaviour {

    private static KeyIconPanelMgr m_self;

    public static KeyIconPanelMgr m_instance {
        get {
            return m_self;
        }
    }

    /// <summary>
    /// 上边方向
    /// </summary>
    public Transform m_upTarget;

    /// <summary>
    /// 下边方向
    /// </summary>
    public Transform m_downTarget;

    /// <summary>
    /// 左边方向
    /// </summary>
    public Transform m_leftTarget;

    /// <summary>
    /// 右边方向
    /// </summary>
    public Transform m_rightTarget;

    /// <summary>
    /// 左上方向
    /// </summary>
    public Transform m_upperLeftTarget;
    /// <summary>
    /// 右上方向
    /// </summary>
    public Transform m_upperRightTarget;

    /// <summary>
    /// 左下方向
    /// </summary>
    public Transform m_lowerLeftTarget;

    /// <summary>
    /// 右下方向
    /// </summary>
    public Transform m_lowerRightTarget;

    /// <summary>
    /// 中间目标
    /// </summary>
    public Transform m_middleTarget;

    /// <summary>
    /// 出发点
    /// </summary>
    public Transform m_startPos;

    /// <summary>
    /// 左边轨道
    /// </summary>
    public Transform m_leftTrack;

    /// <summary>
    /// 中间轨道
    /// </summary>
    public Transform m_middleTrack;

    /// <summary>
    /// 右边轨道
    /// </summary>
    public Transform m_rightTrack;

    /// <summary>
    /// 垂直边的距离
    /// </summary>
    [HideInInspector]
    public float m_distance_v;

    /// <summary>
    /// 水平边的距离
    /// </summary>
    [HideInInspector]
    public float m_distance_h;

    /// <summary>
    /// 斜边的距离
    /// </summary>
    [HideInInspector]
    public float m_distance_f;

    /// <summary>
    /// 圈的初始和最终显示的大小的差值
    /// </summary>
    [HideInInspector]
    public float m_distance_circle;

    /// <summary>
    /// 上边的圈计数（用来标记上边的圈个数）
    /// </summary>
    [HideInInspector]
    public int m_upCount;

    /// <summary>
    /// 下边的圈计数（用来标记下边的圈个数）
    /// </summary>
    [HideInInspector]
    public int m_downCount;

    /// <summary>
    /// 左边的圈计数（用来标记左边的圈个数）
    /// </summary>
    [HideInInspector]
    public int m_leftCount;

    /// <summary>
    /// 右边的圈计数（用来标记右边的圈个数）
    /// </summary>
    [HideInInspector]
    public int m_rightCount;

    /// <summary>
    /// 上边的高亮圈计数（用来标记上边的圈个数）
    /// </summary>
    [HideInInspector]
    public int m_upLightCount;

    /// <summary>
    /// 下边的高亮圈计数（用来标记下边的圈个数）
    /// </summary>
    [HideInInspector]
    public int m_downLightCount;

    /// <summary>
    /// 左边的高亮圈计数（用来标记左边的圈个数）
    /// </summary>
    [HideInInspector]
    public int m_leftLightCount;

    /// <summary>
    /// 右边的高亮圈计数（用来标记右边的圈个数）
    /// </summary>
    [HideInInspector]
    public int m_rightLightCount;

    /// <summary>
    /// 左上的高亮圈计数（用来标记左上的圈个数）
    /// </summary>
    [HideInInspector]
    public int m_upperLeftCount;

    /// <summary>
    /// 右上的高亮圈计数（用来标记右上的圈个数）
    /// </summary>
    [HideInInspector]
    public int m_upperRightCount;

    /// <summary>
    /// 左下的高亮圈计数（用来标记左下的圈个数）
    /// </summary>
    [HideInInspector]
    public int m_lowerLeftCount;

    /// <summary>
    /// 右下的高亮圈计数（用来标记右下的圈个数）
    /// </summary>
    [HideInInspector]
    public int m_lowerRightCount;

    /// <summary>
    /// 中间的高亮圈计数（用来标记中间的圈个数）
    /// </summary>
    [HideInInspector]
    public int m_middleCount;
    /// <summary>
    /// 是否锁住闪到左上上的迪斯科球
    /// </summary>
    public bool m_upperLeftLock;
    /// <summary>
    /// 是否锁住闪到左下的迪斯科球
    /// </summary>
    public bool m_lowerLeftLock;
    /// <summary>
    /// 是否锁住闪到右上的迪斯科球
    /// </summary>
    public bool m_upperRightLock;
    /// <summary>
    /// 是否锁住闪到右下的迪斯科球
    /// </summary>
    public bool m_lowerRightLock;


    /// <summary>
    /// 上边的灯
    /// </summary>
    public KeyCircleContainerCol m_upContainer;
    /// <summary>
    /// 下边的灯
    /// </summary>
    public KeyCircleContainerCol m_downContainer;
    /// <summary>
    /// 左边的灯
    /// </summary>
    public KeyCircleContainerCol m_leftContainer;
    /// <summary>
    /// 右边的灯
    /// </summary>
    public KeyCircleContainerCol m_rightContainer;

    /// <summary>
    /// 红色的特效
    /// </summary>
    public GameObject m_effect_red;
    /// <summary>
    /// 蓝色的特效
    /// </summary>
    public GameObject m_effect_blue;

    /// <summary>
    /// 上的灯控制脚本
    /// </summary>
    public KeyCircleContorl m_upKeyCircleContorl;
    /// <summary>
    /// 下的灯控制脚本
    /// </summary>
    public KeyCircleContorl m_downKeyCircleContorl;
    /// <summary>
    /// 左的灯控制脚本
    /// </summary>
    public KeyCircleContorl m_leftKeyCircleContorl;
    /// <summary>
    /// 右的灯控制脚本
    /// </summary>
    public KeyCircleContorl m_rightKeyCircleContorl;
    /// <summary>
    /// 圆圈初始的尺寸
    /// </summary>
    [HideInInspector]
    public float m_circlOriginSize = 300;
    /// <summary>
    /// 圆圈结束的尺寸
    /// </summary>
    [HideInInspector]
    public float m_circlTargetSize = 100;

    /// <summary>
    /// Bundles one direction with its target transform and a rate.
    /// </summary>
    public class MoveAtt {
        public KeyIconItem.KeyIconItemDirection _dir;
        public Transform _target;
        public float _rate;

        public MoveAtt(KeyIconItem.KeyIconItemDirection _mydir, Transform _mytarget, float _myrate) {
            _dir = _mydir;
            _target = _mytarget;
            _rate = _myrate;
        }
    }

    /// <summary>
    /// 产生Combo连击的数字
    /// </summary>
    [HideInInspector]
    public int m_comboNum;
    /// <summary>
    /// 显示combo显示的精灵
    /// </summary>
    [SerializeField]
    private UISprite[] m_comboSprites = new UISprite[3];
    /// <summary>
    /// 显示连击的容器
    /// </summary>
    [SerializeField]
    private GameObject m_comboContainer;
    /// <summary>
    /// 显示连击的数字
    /// </summary>
    [SerializeField]
    private UILabel m_comboLab;

    void Awake() {
        // The last instance to wake becomes m_instance; it is never cleared, so it can point at a
        // destroyed object after the scene unloads.
        m_self = this;
    }

    void Start() {
        Init();
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void Init() {
        // Each distance adds the parent's local position to the target's, so the targets are
        // assumed to sit one level under a parent that shares a space with m_startPos; the fixed
        // 36 is taken off every edge alike.
        m_distance_v = Mathf.Abs(Vector3.Distance(m_upTarget.localPosition + m_upTarget.parent.localPosition, m_startPos.localPosition)) - 36;
        m_distance_h = Mathf.Abs(Vector3.Distance(m_leftTarget.localPosition + m_leftTarget.parent.localPosition, m_startPos.localPosition)) - 36;
        m_distance_f = Mathf.Abs(Vector3.Distance(m_upperRightTarget.localPosition + m_upperRightTarget.parent.localPosition, m_startPos.localPosition)) - 36;
        // With the default sizes this is 300 - 100 = 200.
        m_distance_circle = m_circlOriginSize - m_circlTargetSize;
    }

    /// <summary>
    /// 上边的特效
    /// </summary>
    public void ClickRightKey_up() {

        m_upKeyCircleContorl.ClickRightKey();

    }

    /// <summary>
    /// 下边的特效
    /// </summary>
    public void ClickRightKey_down() {
        m_downKeyCircleContorl.ClickRightKey();
    }

    /// <summary>
    /// 左边的特效
    /// </summary>
    public void ClickRightKey_left() {

        m_leftKeyCircleContorl.ClickRightKey();
    }
    /// <summary>
    /// 右边的特效
    /// </summary>
    public void ClickRightKey_right() {

        m_rightKeyCircleContorl.ClickRightKey();
    }

    /// <summary>
    /// Sets the digits before showing the container, so the old number never appears for a frame.
    /// </summary>
    public void ShowComboNum(int _num) {
        SetComboNum(_num);
        m_comboContainer.SetActive(true);
    }

    #region combo数字的事件
    /// <summary>
    /// 设置Combo的数字显示
    /// </summary>  
    /// <param name="_num">数字</param>
    public void SetComboNum(int _num) {
        char[] strchar = _num.ToString().ToCharArray();
        // Fills the sprites from the right: 42 with three sprites sets sprites 1 and 2 to "4" and
        // "2" and leaves sprite 0 unchanged. A number with more digits than sprites gives a
        // negative index and throws.
        for (int i = strchar.Length; i > 0; i--) {
            m_comboSprites[m_comboSprites.Length - i].spriteName = strchar[strchar.Length - i].ToString();
        }
    }
    /// <summary>
    /// 隐藏Combo的数字显示
    /// </summary>    
    public void HideComboNum() {
        for (int i = 0; i < m_comboSprites.Length; i++) {

            // Resets every digit to "0" so a shorter next combo does not keep the leading digits
            // of a longer one.
            m_comboSprites[i].spriteName = m_0;
        }
        m_comboContainer.SetActive(false);
    }
    #endregion
    #region combo 数字精灵名称 常量定义
    private const string m_0 = "0";
    private const string m_1 = "1";
    private const string m_2 = "2";
    private const string m_3 = "3";
    private const string m_4 = "4";
    private const string m_5 = "5";
    private const string m_6 = "6";
    private const string m_7 = "7";
    private const string m_8 = "8";
    private const string m_9 = "9";
    #endregion

    /// <summary>
    /// 减少点亮计数
    /// </summary>
    /// <param name="_dir">计数类型，上下左右</param>
    public void ReduceLightCircle(KeyIconItem.KeyIconItemDirection _dir) {
        // Single and double keys of a side share one counter; diagonal and middle directions
        // change nothing here.
        switch (_dir) {
            case KeyIconItem.KeyIconItemDirection.Up:
            case KeyIconItem.KeyIconItemDirection.DoubleUp:
                m_upLightCount--;
                break;
            case KeyIconItem.KeyIconItemDirection.Down:
            case KeyIconItem.KeyIconItemDirection.Doubledown:
                m_downLightCount--;
                break;
            case KeyIconItem.KeyIconItemDirection.Left:
            case KeyIconItem.KeyIconItemDirection.DoubleLeft:
                m_leftLightCount--;
                break;
            case KeyIconItem.KeyIconItemDirection.Right:
            case KeyIconItem.KeyIconItemDirection.DoubleRight:
                m_rightLightCount--;
                break;
        }
    }

    /// <summary>
    /// 关闭上的发亮物体
    /// </summary>
    /// <param name="_targetContorl">所需要关闭的目标物体</param>
    public void ResetCircleSprite(KeyCircleContorl _targetContorl) {
        _targetContorl.ResetSprite();
    }
}
