// Stand-in for Plugin.StoreReview: there is no app store here, so a review request is printed, and nothing else happens.
using System;
using System.Threading.Tasks;

namespace Plugin.StoreReview
{
    public static class CrossStoreReview
    {
        public static StoreReviewImplementation Current { get; } = new StoreReviewImplementation();
    }

    public class StoreReviewImplementation
    {
        public Task RequestReview(bool testMode)
        {
            Console.WriteLine("[store review] requested");
            return Task.CompletedTask;
        }
    }
}
