// 製品定義: MiniGame, Share*, RecoverCoin, ReviewBonusCoin, MessageData の using が参照する (中身は使われていない)
namespace Taldeza
{
}

/// <summary>
/// Each nested class is an empty name holder; keep the names as they are, PtotoID included.
/// </summary>
public static class GlobalDefineProduct
{
	public static class DefString {}
	public static class IntData {}
	public static class SceneID {}
	public static class PtotoID {}
	public static class Coop {}
	public static class AdType {}
	public static class IconID {}
	public static class PopUpMessage {}
	public static class DebugCommandID {}
	public static class Value {}
	public static class ScreenshotFunction {}
}
