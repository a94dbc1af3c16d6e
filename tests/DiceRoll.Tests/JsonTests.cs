/*
 * Checks the SimpleJSON parser on geolocation-style answers: string casts of values, escapes,
 * nested structures and malformed text.
 */
using SimpleJSON;
using Xunit;

public class JsonTests
{
    [Fact]
    public void GeolocationAnswerGivesCountryAndCode()
    {
        JSONNode node = JSON.Parse("{\"status\":\"success\",\"country\":\"India\",\"countryCode\":\"IN\",\"lat\":28.6,\"zip\":\"\"}");
        Assert.Equal("India", (string)node["country"]);
        Assert.Equal("IN", (string)node["countryCode"]);
        // A number comes back as its text through the string cast, as true does further on.
        Assert.Equal("28.6", (string)node["lat"]);
        Assert.Equal("", (string)node["zip"]);
    }

    [Fact]
    public void EscapesAreDecoded()
    {
        JSONNode node = JSON.Parse("{\"country\": \"Say \\\"Caf\\u00e9\\\" \\\\ here\"}");
        Assert.Equal("Say \"Café\" \\ here", (string)node["country"]);
    }

    [Fact]
    public void NestedValuesArePassedOver()
    {
        JSONNode node = JSON.Parse(" { \"a\": {\"b\": [1, {\"c\": null}, []], \"d\": {}}, \"ok\" : true, \"countryCode\": \"US\" } ");
        Assert.Equal("US", (string)node["countryCode"]);
        Assert.Equal("true", (string)node["ok"]);
        // A missing key and an array both cast to null.
        Assert.Null((string)node["missing"]);
        Assert.Null((string)node["a"]["b"]);
    }

    [Fact]
    public void MalformedTextIsRefused()
    {
        // An unclosed object and an unquoted value each throw FormatException.
        Assert.Throws<System.FormatException>(() => JSON.Parse("{\"country\": \"US\""));
        Assert.Throws<System.FormatException>(() => JSON.Parse("{\"country\": US}"));
    }
}
