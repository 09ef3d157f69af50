/// <summary>
/// Shared constants: prefab resource folder, level count per chapter, screenshot file name.
/// </summary>
public static class GlobalConfig
{
    public const string PrefabPath = "UIPrefab/";

    // 每章的关卡数
    public static readonly int[] ChapterLevels = { 4, 4, 4, 4, 2 };

    public const string ShotFileName = "Shot.png";
}
