// Plain stand-in of the AdMob SDK (GoogleMobileAds.Api): AdRequest and its Builder.
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// One ad request, made through its <see cref="Builder"/>.
    /// </summary>
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            /// <summary>
            /// Takes one extra (nothing is sent); returns this builder for chaining.
            /// </summary>
            public Builder AddExtra(string key, string value)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
