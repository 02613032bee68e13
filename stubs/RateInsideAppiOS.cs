// Stand-in for the RateInsideAppiOS plug-in (RabaGames): there is no App Store here, so the review dialog never shows.
namespace RabaGames
{
    public static class RateInsideAppiOS
    {
        public static bool DisplayReviewDialog() { return false; }
    }
}
