// Stands in for GameAnalytics' MiniJSON: GameAnalyticsSDK.Studio names only its namespace and calls none of it.
namespace GameAnalyticsSDK.MiniJSON
{
}
