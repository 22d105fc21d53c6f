// Plain stand-in of the AdMob SDK (GoogleMobileAds.Api): AdRequest and its Builder.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// One ad request: the extras added through its <see cref="Builder"/>.
    /// </summary>
    public class AdRequest
    {
        private readonly Dictionary<string, string> extras;

        private AdRequest(Dictionary<string, string> extras)
        {
            this.extras = extras;
        }

        /// <summary>
        /// The extra key/value pairs sent with the request.
        /// </summary>
        public IReadOnlyDictionary<string, string> Extras
        {
            get { return extras; }
        }

        public class Builder
        {
            private readonly Dictionary<string, string> extras = new Dictionary<string, string>();

            /// <summary>
            /// Adds (or replaces) one extra; returns this builder for chaining.
            /// </summary>
            public Builder AddExtra(string key, string value)
            {
                extras[key] = value;
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(new Dictionary<string, string>(extras));
            }
        }
    }
}
