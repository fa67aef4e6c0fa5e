/// <summary>
/// 大厅的创建房间提示框
/// </summary>
public class CreateCanvas : DanceTipPanel {

    public void Reset()
    {
        base.Reset();
        gameObject.SetActive(false);
    }
}
