/// <summary>
/// 模型贴图更换（MainManarge.function_change）
/// </summary>
public class ChangeModelTextureManarge
{
}
