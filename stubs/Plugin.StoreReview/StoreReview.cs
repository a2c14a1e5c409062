// Stand-in for Plugin.StoreReview: there is no app store here, so a review request is recorded (Requests) and printed, and nothing else happens.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.StoreReview
{
    public static class CrossStoreReview
    {
        public static StoreReviewImplementation Current { get; } = new StoreReviewImplementation();
    }

    public class StoreReviewImplementation
    {
        private readonly List<bool> _requests = new List<bool>();

        /// <summary>The testMode flag of each review request, in order.</summary>
        public IReadOnlyList<bool> Requests
        {
            get { lock (_requests) return _requests.ToArray(); }
        }

        public Task RequestReview(bool testMode)
        {
            Console.WriteLine("[store review] requested");
            lock (_requests) _requests.Add(testMode);
            return Task.CompletedTask;
        }
    }
}
