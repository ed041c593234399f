// Stands in for Google Mobile Ads' AdRequest and its Builder: what an ad load asks for.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
