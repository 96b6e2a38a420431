using System.IO;
using System.Xml.Serialization;
using Pritebex.ObviZo;
using RaltaRel;
using Xunit;

namespace Pritebex.Tests
{
    // DCProfile -> WLAN profile XML -> DCProfile through RaltaRel.WLANProfile, the conversion
    // WlanAdapter uses for every profile it writes and reads.
    public class ProfileXmlTests
    {
        static string ToXml(DCProfile p)
        {
            WLANProfile w = new WLANProfile();
            w.Profile = p;
            StringWriter sw = new StringWriter();
            new XmlSerializer(typeof(WLANProfile)).Serialize(sw, w);
            return sw.ToString();
        }

        static DCProfile FromXml(string xml)
        {
            return ((WLANProfile)new XmlSerializer(typeof(WLANProfile)).Deserialize(new StringReader(xml))).Profile;
        }

        static DCProfile Make(string name, DCAuthMethod auth, DCEncryptionMethod enc, string key)
        {
            DCProfile p = new DCProfile();
            p.profileName = name;
            p.ssid = name + "-ssid";
            p.autoConnect = true;
            p.authentication = auth;
            p.encryption = enc;
            p.WPA2PSK = key;
            return p;
        }

        [Fact]
        public void ProfilesRoundTripThroughWlanProfileXml()
        {
            DCProfile open = Make("open", DCAuthMethod.DC_Auth_Open, DCEncryptionMethod.DC_Encrypt_None, null);
            DCProfile wep = Make("wep", DCAuthMethod.DC_Auth_Open, DCEncryptionMethod.DC_Encrypt_WEP104, "0123456789abc");
            wep.keyIndex = "2";
            DCProfile psk = Make("psk", DCAuthMethod.DC_Auth_WPA2PSK, DCEncryptionMethod.DC_Encrypt_AES, "secret passphrase");
            psk.enableBroadcast = true;
            DCProfile eap = Make("eap", DCAuthMethod.DC_Auth_WPA2, DCEncryptionMethod.DC_Encrypt_AES, null);
            eap.eap = DCEapType.DC_CiscoPeapGTC;
            DCProfile adhoc = Make("adhoc", DCAuthMethod.DC_Auth_Open, DCEncryptionMethod.DC_Encrypt_None, null);
            adhoc.networkType = DCNetworkType.DC_AdHoc;
            adhoc.autoConnect = false;

            foreach (DCProfile p in new DCProfile[] { open, wep, psk, eap, adhoc })
            {
                string xml = ToXml(p);
                DCProfile q = FromXml(xml);
                Assert.Equal(p.profileName, q.profileName);
                Assert.Equal(p.ssid, q.ssid);
                Assert.Equal(p.autoConnect, q.autoConnect);
                Assert.Equal(p.enableBroadcast, q.enableBroadcast);
                Assert.Equal(p.networkType, q.networkType);
                Assert.Equal(p.authentication, q.authentication);
                Assert.Equal(p.encryption, q.encryption);
                Assert.Equal(p.WPA2PSK, q.WPA2PSK);
                Assert.Equal(p.keyIndex, q.keyIndex);
                // Only 802.1X profiles carry the OneX part, and no profile here needs the IHV part.
                Assert.Equal(p == eap, xml.Contains("<OneX"));
                Assert.DoesNotContain("<IHV", xml);
            }

            Assert.Contains("<protected>false</protected>", ToXml(psk));
            DCProfile eapBack = FromXml(ToXml(eap));
            Assert.Equal(DCEapType.DC_CiscoPeapGTC, eapBack.eap);
            Assert.Equal(25, eapBack.eapType);
            Assert.Equal(9, eapBack.eapAuthorId);
        }
    }
}
