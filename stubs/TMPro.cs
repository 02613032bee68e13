// Stand-in for TextMesh Pro (TMPro): only the namespace is used (a using in PopUpDailyReward).
namespace TMPro
{
    internal static class TMProNamespace { }
}
