/*
 * Fetches JSON from OriginalJsonSite once when the object starts and stores its "country" and
 * "countryCode" values in public strings. On a request error it prints the error and stops,
 * leaving both strings unchanged.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class IpAddressLocater : MonoBehaviour
{
    private string JsonDataString;
    public string OriginalJsonSite;
    public Text CountryName;

    public string userCountry;
    public string userCountryCode;

    IEnumerator Start()
    {
        WWW readingsite = new WWW(OriginalJsonSite);
        yield return readingsite;
        if (string.IsNullOrEmpty(readingsite.error))
        {
            JsonDataString = readingsite.text;
        }
        else
        {
            print(readingsite.error);
            yield break;
        }

        JSONNode getIpLocationData = JSON.Parse(JsonDataString);

        userCountry = getIpLocationData["country"];
        userCountryCode = getIpLocationData["countryCode"];


    }
}
