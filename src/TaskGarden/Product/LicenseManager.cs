/*
 * Reads, verifies and produces signed license strings. A license string is two base64 parts joined
 * by a separator: the first holds a magic header and the length-prefixed license body, the second
 * holds a length-prefixed RSA signature over that body. ReadLicenseString cleans the text, splits
 * it, checks the header, decodes the body, picks the trial or standard certificate by license type
 * and verifies a SHA-1 PKCS#1 signature. It returns null on any mismatch or exception. Validate
 * then applies type rules such as trial expiry, and MakeTrialLicense signs a trial license with
 * the trial certificate's private key.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Text;

#nullable disable
namespace WebAlvetor.TaskGarden.Product
{
  internal sealed class LicenseManager
  {
    public LicenseManager()
    {
    }

    private static readonly string kPublicCertificate = am.bkh(-421366445);
    private static X509Certificate2 _pubCert;
    private static readonly string kTrialCertWithPrivateKey = am.bkh(-421368626);
    private static X509Certificate2 _trialCert;
    /// <summary>
    /// The constructor holds no state, and all certificate state is static.
    /// </summary>
    public static LicenseManager Instance = new LicenseManager();
    private static readonly string kMagicHeader = am.bkh(-421370731);
    private static readonly string kLicSeparator = am.bkh(-421370632);

    private static X509Certificate2 PublicCertificate
    {
      get
      {
        // Each certificate is loaded from base64 on first access and reused afterwards.
        if (LicenseManager._pubCert == null)
          LicenseManager._pubCert = new X509Certificate2(Convert.FromBase64String(LicenseManager.kPublicCertificate));
        return LicenseManager._pubCert;
      }
    }

    private static X509Certificate2 TrialCertificate
    {
      get
      {
        if (LicenseManager._trialCert == null)
          LicenseManager._trialCert = new X509Certificate2(Convert.FromBase64String(LicenseManager.kTrialCertWithPrivateKey));
        return LicenseManager._trialCert;
      }
    }

    public bool Validate(License l)
    {
      if (l == null)
        return false;
      switch (l.Type)
      {
        case LicenseType.Trial:
          // A trial license is valid only with an expiry strictly after local now; for example, an
          // expiry 1 ms ahead passes and an expiry equal to now fails.
          if (!l.Expiry.HasValue)
            return false;
          return (l.Expiry.Value - DateTime.Now).TotalMilliseconds > 0.0;
        case LicenseType.Standard:
          // A standard license is valid only without an expiry, and every other type is invalid.
          return !l.Expiry.HasValue;
        default:
          return false;
      }
    }

    private static string ExtractDescriptionFromAddInfo(string addInfo)
    {
      // Empty tokens are dropped; the first token that starts with the prefix, compared without
      // regard to case, is returned minus its first four characters, or null when no token
      // matches.
      string[] strArray = addInfo.Split(am.bkh(-420754651).ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
      for (int index = 0; index < strArray.Length; ++index)
      {
        if (strArray[index].StartsWith(am.bkh(-421370634), StringComparison.OrdinalIgnoreCase))
          return strArray[index].Substring(4);
      }
      return (string) null;
    }

    private static License Decode(byte[] bytes)
    {
      using (MemoryStream input = new MemoryStream(bytes))
      {
        using (BinaryReader binaryReader = new BinaryReader(input))
        {
          // The body is laid out as an int32 version of 1, the order ref, the licensee, an int32
          // type, an int64 expiry for trial licenses only, and the addInfo string; this order must
          // match Encode.
          if (binaryReader.ReadInt32() != 1)
            throw new InvalidLicenseException();
          string orderRef = binaryReader.ReadString();
          string licensee = binaryReader.ReadString();
          LicenseType type = (LicenseType) binaryReader.ReadInt32();
          // Non-trial licenses never carry an expiry after decoding.
          DateTime? expiry = new DateTime?();
          if (type == LicenseType.Trial)
            expiry = new DateTime?(DateTime.FromBinary(binaryReader.ReadInt64()));
          string addInfo = binaryReader.ReadString();
          License license = new License(orderRef, licensee, type, expiry);
          string str = LicenseManager.ExtractDescriptionFromAddInfo(addInfo);
          if (!string.IsNullOrEmpty(str))
            license.Description = str;
          return license;
        }
      }
    }

    public string MakeTrialLicense(System.DateTime expiry)
    {
      return LicenseManager.MakeLicenseString(new License(string.Empty, am.bkh(-421370643), LicenseType.Trial, new DateTime?(expiry)), LicenseManager.TrialCertificate, (string) null);
    }

    private static string CleanLicenseString(string license)
    {
      return license.Trim().TrimStart('[').TrimEnd(']').Replace(am.bkh(-420558156), string.Empty).Replace(am.bkh(-420676254), string.Empty);
    }

    public License ReadLicenseString(string license)
    {
      try
      {
        license = LicenseManager.CleanLicenseString(license);
        string[] strArray = license.Split(new string[1]
        {
          LicenseManager.kLicSeparator
        }, StringSplitOptions.None);
        // Exactly one separator is required; text with none or with several gives null.
        if (strArray.Length != 2)
          return (License) null;
        byte[] bytes;
        byte[] rgbSignature;
        using (LicenseManager.MemoryBinaryReader memoryBinaryReader1 = new LicenseManager.MemoryBinaryReader(strArray[0]))
        {
          using (LicenseManager.MemoryBinaryReader memoryBinaryReader2 = new LicenseManager.MemoryBinaryReader(strArray[1]))
          {
            // A header mismatch returns null before the body is read.
            if (memoryBinaryReader1.Reader.ReadString() != LicenseManager.kMagicHeader)
              return (License) null;
            // Both parts are int32-length-prefixed byte arrays; a length past the end of the data
            // yields a shorter array, which then fails to decode or verify.
            bytes = memoryBinaryReader1.Reader.ReadBytes(memoryBinaryReader1.Reader.ReadInt32());
            rgbSignature = memoryBinaryReader2.Reader.ReadBytes(memoryBinaryReader2.Reader.ReadInt32());
          }
        }
        // The body is decoded before verification because its type chooses the key.
        License license1 = LicenseManager.Decode(bytes);
        RSA rsa;
        switch (license1.Type)
        {
          case LicenseType.Trial:
            rsa = LicenseManager.TrialCertificate.GetRSAPublicKey();
            break;
          case LicenseType.Standard:
            rsa = LicenseManager.PublicCertificate.GetRSAPublicKey();
            break;
          default:
            // This is thrown inside the try, so an unknown type also ends as null.
            throw new InvalidLicenseException();
        }
        // The signature is checked over the exact body bytes that were decoded.
        return rsa.VerifyData(bytes, rgbSignature, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1) ? license1 : (License) null;
      }
      catch (Exception ex)
      {
        // Callers get the same null for malformed text, a bad signature or an unknown type.
        return (License) null;
      }
    }

    public static byte[] Encode(License lic, string addInfo)
    {
      // The stream over this fixed 10000-byte array cannot grow, so a larger body makes a write
      // throw.
      byte[] buffer = new byte[10000];
      using (MemoryStream memoryStream = new MemoryStream(buffer, true))
      {
        using (BinaryWriter binaryWriter = new BinaryWriter((Stream) memoryStream))
        {
          binaryWriter.Write(1);
          binaryWriter.Write(lic.OrderRef);
          binaryWriter.Write(lic.Licensee);
          binaryWriter.Write((int) lic.Type);
          // A trial license without an Expiry throws at .Value.
          if (lic.Type == LicenseType.Trial)
            binaryWriter.Write(lic.Expiry.Value.ToBinary());
          // Null addInfo is written as an empty string so that Decode always finds a string in
          // that position.
          if (addInfo != null)
            binaryWriter.Write(addInfo);
          else
            binaryWriter.Write(string.Empty);
          // Only the bytes written so far are copied out.
          byte[] destinationArray = new byte[memoryStream.Position];
          Array.Copy((Array) buffer, (Array) destinationArray, memoryStream.Position);
          return destinationArray;
        }
      }
    }

    private static string MakeLicenseString(
      License lic,
      X509Certificate2 cert,
      string addInfo)
    {
      // cert must carry a private key for signing.
      RSA rsa = cert.GetRSAPrivateKey();
      byte[] buffer1 = LicenseManager.Encode(lic, addInfo);
      byte[] rgbSignature = rsa.SignData(buffer1, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
      StringBuilder stringBuilder = new StringBuilder();
      byte[] buffer2 = new byte[10000];
      using (MemoryStream memoryStream = new MemoryStream(buffer2, true))
      {
        using (BinaryWriter binaryWriter = new BinaryWriter((Stream) memoryStream))
        {
          // The first part has the layout that ReadLicenseString reads back: header, body length,
          // body.
          binaryWriter.Write(LicenseManager.kMagicHeader);
          binaryWriter.Write(buffer1.Length);
          binaryWriter.Write(buffer1);
          stringBuilder.Append(Convert.ToBase64String(buffer2, 0, (int) memoryStream.Position));
        }
      }
      stringBuilder.Append(LicenseManager.kLicSeparator);
      byte[] buffer3 = new byte[10000];
      using (MemoryStream memoryStream = new MemoryStream(buffer3, true))
      {
        using (BinaryWriter binaryWriter = new BinaryWriter((Stream) memoryStream))
        {
          // The second part is the signature length followed by the signature bytes.
          binaryWriter.Write(rgbSignature.Length);
          binaryWriter.Write(rgbSignature);
          stringBuilder.Append(Convert.ToBase64String(buffer3, 0, (int) memoryStream.Position));
        }
      }
      return stringBuilder.ToString();
    }

    private sealed class MemoryBinaryReader : IDisposable
    {
      private MemoryStream stream;
      private BinaryReader reader;

      public MemoryBinaryReader(string base64)
      {
        this.stream = new MemoryStream(Convert.FromBase64String(base64));
        this.reader = new BinaryReader((Stream) this.stream);
      }

      public BinaryReader Reader => this.reader;

      public void Dispose()
      {
        this.reader.Close();
        this.stream.Dispose();
      }
    }
  }
}
