/*
 * Checks the percent discount rounding of MathHelper and how ApiError reads OAuth-style and
 * REST-style error bodies.
 */
using AdobeSign.Model;
using Fennorio.AdobeSign.Helper;
using Newtonsoft.Json;
using Xunit;

namespace Fennorio.AdobeSign.Tests
{
    public class HelperTests
    {
        [Fact]
        public void PercentDiscountRoundsAwayFromZeroAndIsZeroForAZeroInput()
        {
            // A tenth of 23.45 is 2.345, a midpoint at two places, which rounds away from zero to
            // 2.35 where rounding to even would give 2.34.
            Assert.Equal(2.35m, MathHelper.CalulatePercentDiscount(10m, 23.45m, 2));
            Assert.Equal(0m, MathHelper.CalulatePercentDiscount(0m, 23.45m, 2));
            Assert.Equal(0m, MathHelper.CalulatePercentDiscount(10m, 0m, 2));
        }

        [Fact]
        public void ApiErrorFallsBackFromErrorToCodeAndFromMessageToDescription()
        {
            var oauth = JsonConvert.DeserializeObject<ApiError>("{\"error\":\"invalid_request\",\"error_description\":\"bad token\"}");
            Assert.Equal("invalid_request", oauth.GetError());
            Assert.Equal("bad token", oauth.GetDescription());

            // When code and message are present, they win over error_description.
            var rest = JsonConvert.DeserializeObject<ApiError>("{\"code\":\"INVALID_ID\",\"message\":\"no such agreement\",\"error_description\":\"other\"}");
            Assert.Equal("INVALID_ID", rest.GetError());
            Assert.Equal("no such agreement", rest.GetDescription());
        }
    }
}
