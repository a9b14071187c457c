/// <summary>
/// 模型控制器：注册到所在图片，图片再次识别时响应
/// </summary>
public interface ControlInterface
{
    void InitControl();

    void ChangeImageFindEvent();
}
