// Stand-in for the Google Mobile Ads SDK: an ad request and its builder; the targeting is only kept to be printed.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        private AdRequest(List<string> targeting)
        {
            // The builder's settings are only joined into one text here, while the real AdRequest
            // keeps them as separate values for the ad network.
            this.Targeting = string.Join(", ", targeting);
        }

        /// <summary>The request's targeting as text, e.g. "keyword game, gender Male".</summary>
        public string Targeting { get; private set; }

        public class Builder
        {
            private readonly List<string> targeting = new List<string>();

            public Builder AddTestDevice(string deviceId)
            {
                return this.Add("test device " + deviceId);
            }

            public Builder AddKeyword(string keyword)
            {
                return this.Add("keyword " + keyword);
            }

            public Builder SetGender(Gender gender)
            {
                return this.Add("gender " + gender);
            }

            public Builder SetBirthday(DateTime birthday)
            {
                return this.Add("birthday " + birthday.ToString("yyyy-MM-dd"));
            }

            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
            {
                return this.Add("child directed " + tagForChildDirectedTreatment);
            }

            public Builder AddExtra(string key, string value)
            {
                return this.Add(key + " " + value);
            }

            public AdRequest Build()
            {
                return new AdRequest(this.targeting);
            }

            private Builder Add(string entry)
            {
                this.targeting.Add(entry);
                return this;
            }
        }
    }
}
