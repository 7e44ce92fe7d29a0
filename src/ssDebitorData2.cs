/*
 * Holds one debitor record as plain fields behind get/set properties and serializes it by hand.
 * GetObjectData writes each field under a key equal to its field name, and the serialization
 * constructor reads the same keys back. CalculateChecksum joins the field values, leaving out the
 * id and the checksum itself, hashes the UTF-8 bytes with SHA-1 and stores the result as Base64.
 * No setter recomputes the checksum, so after any property changes it stays stale until
 * CalculateChecksum runs again.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Globalization;
using System.Runtime.Serialization;

namespace Teldevia.BusPro.SyncData
{
  /// <summary>
  /// A new field must be added in three places to stay consistent: the serialization constructor,
  /// GetObjectData and, if it should count, CalculateChecksum.
  /// </summary>
  [Serializable]
  public class ssDebitorData2 : ISerializable
  {
    /// <summary>
    /// Not part of the checksum input, so two records that differ only in this id get the same
    /// checksum.
    /// </summary>
    private int m_iDebitorId;
    private int m_iDatensatznummer;
    private DateTime m_dErstellungsdatum;
    private DateTime m_dMutationsdatum;
    private string m_sKundennummer;
    private string m_sAnrede;
    private string m_sName;
    private string m_sZustaendig;
    private string m_sStrasse;
    private string m_sPostfach;
    private string m_sPlzOrt;
    private string m_sTelefon;
    private string m_sTelefax;
    private string m_sEmail;
    private string m_sUrl;
    private string m_sGruppe;
    private string m_sSprache;
    private string m_sVersandart;
    private string m_sBenutzername;
    private string m_sPasswort;
    /// <summary>
    /// Written by CalculateChecksum and also settable directly through Checksumme; it never feeds
    /// into its own calculation.
    /// </summary>
    private string m_sChecksumme;
    private string m_sWeitereFelder;

    /// <summary>
    /// Leaves the ints at 0, the dates at DateTime.MinValue and the strings null until the
    /// properties are set.
    /// </summary>
    public ssDebitorData2()
    {
    }

    /// <summary>
    /// Called by the serializer with the data that GetObjectData wrote; a missing key makes the
    /// typed Get calls throw a SerializationException, so the key strings must match GetObjectData
    /// exactly.
    /// </summary>
    public ssDebitorData2(SerializationInfo info, StreamingContext context)
    {
      this.m_iDebitorId = info.GetInt32("m_iDebitorId");
      this.m_iDatensatznummer = info.GetInt32("m_iDatensatznummer");
      this.m_dErstellungsdatum = info.GetDateTime("m_dErstellungsdatum");
      this.m_dMutationsdatum = info.GetDateTime("m_dMutationsdatum");
      this.m_sKundennummer = info.GetString("m_sKundennummer");
      this.m_sAnrede = info.GetString("m_sAnrede");
      this.m_sName = info.GetString("m_sName");
      this.m_sZustaendig = info.GetString("m_sZustaendig");
      this.m_sStrasse = info.GetString("m_sStrasse");
      this.m_sPostfach = info.GetString("m_sPostfach");
      this.m_sPlzOrt = info.GetString("m_sPlzOrt");
      this.m_sTelefon = info.GetString("m_sTelefon");
      this.m_sTelefax = info.GetString("m_sTelefax");
      this.m_sEmail = info.GetString("m_sEmail");
      this.m_sUrl = info.GetString("m_sUrl");
      this.m_sGruppe = info.GetString("m_sGruppe");
      this.m_sSprache = info.GetString("m_sSprache");
      this.m_sVersandart = info.GetString("m_sVersandart");
      this.m_sBenutzername = info.GetString("m_sBenutzername");
      this.m_sPasswort = info.GetString("m_sPasswort");
      this.m_sChecksumme = info.GetString("m_sChecksumme");
      this.m_sWeitereFelder = info.GetString("m_sWeitereFelder");
    }
    
    /// <summary>
    /// Stores each field under its own name; null strings are stored as null and come back as null
    /// through GetString.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue("m_iDebitorId",this.m_iDebitorId);
      info.AddValue("m_iDatensatznummer",this.m_iDatensatznummer);
      info.AddValue("m_dErstellungsdatum",this.m_dErstellungsdatum);
      info.AddValue("m_dMutationsdatum",this.m_dMutationsdatum);
      info.AddValue("m_sKundennummer",this.m_sKundennummer);
      info.AddValue("m_sAnrede",this.m_sAnrede);
      info.AddValue("m_sName",this.m_sName);
      info.AddValue("m_sZustaendig",this.m_sZustaendig);
      info.AddValue("m_sStrasse",this.m_sStrasse);
      info.AddValue("m_sPostfach",this.m_sPostfach);
      info.AddValue("m_sPlzOrt",this.m_sPlzOrt);
      info.AddValue("m_sTelefon",this.m_sTelefon);
      info.AddValue("m_sTelefax",this.m_sTelefax);
      info.AddValue("m_sEmail",this.m_sEmail);
      info.AddValue("m_sUrl",this.m_sUrl);
      info.AddValue("m_sGruppe",this.m_sGruppe);
      info.AddValue("m_sSprache",this.m_sSprache);
      info.AddValue("m_sVersandart",this.m_sVersandart);
      info.AddValue("m_sBenutzername",this.m_sBenutzername);
      info.AddValue("m_sPasswort",this.m_sPasswort);
      info.AddValue("m_sChecksumme",this.m_sChecksumme);
      info.AddValue("m_sWeitereFelder",this.m_sWeitereFelder);
    }
    

    public int DebitorId
    {
      get{return m_iDebitorId;}
      set{m_iDebitorId = value;}
    }

    public int Datensatznummer
    {
      get{return m_iDatensatznummer;}
      set{m_iDatensatznummer = value;}
    }

    public DateTime Erstellungsdatum
    {
      get{return m_dErstellungsdatum;}
      set{m_dErstellungsdatum = value;}
    }

    public DateTime Mutationsdatum
    {
      get{return m_dMutationsdatum;}
      set{m_dMutationsdatum = value;}
    }

    public string Kundennummer
    {
      get{return m_sKundennummer;}
      set{m_sKundennummer = value;}
    }

    public string Anrede
    {
      get{return m_sAnrede;}
      set{m_sAnrede = value;}
    }

    public string Name
    {
      get{return m_sName;}
      set{m_sName = value;}
    }

    public string Zustaendig
    {
      get{return m_sZustaendig;}
      set{m_sZustaendig = value;}
    }

    public string Strasse
    {
      get{return m_sStrasse;}
      set{m_sStrasse = value;}
    }

    public string Postfach
    {
      get{return m_sPostfach;}
      set{m_sPostfach = value;}
    }

    public string PlzOrt
    {
      get{return m_sPlzOrt;}
      set{m_sPlzOrt = value;}
    }

    public string Telefon
    {
      get{return m_sTelefon;}
      set{m_sTelefon = value;}
    }

    public string Telefax
    {
      get{return m_sTelefax;}
      set{m_sTelefax = value;}
    }

    public string Email
    {
      get{return m_sEmail;}
      set{m_sEmail = value;}
    }

    public string Url
    {
      get{return m_sUrl;}
      set{m_sUrl = value;}
    }

    public string Gruppe
    {
      get{return m_sGruppe;}
      set{m_sGruppe = value;}
    }

    public string Sprache
    {
      get{return m_sSprache;}
      set{m_sSprache = value;}
    }

    public string Versandart
    {
      get{return m_sVersandart;}
      set{m_sVersandart = value;}
    }

    public string Benutzername
    {
      get{return m_sBenutzername;}
      set{m_sBenutzername = value;}
    }

    public string Passwort
    {
      get{return m_sPasswort;}
      set{m_sPasswort = value;}
    }

    public string Checksumme
    {
      get{return m_sChecksumme;}
      set{m_sChecksumme = value;}
    }

    public string WeitereFelder
    {
      get{return m_sWeitereFelder;}
      set{m_sWeitereFelder = value;}
    }

    /// <summary>
    /// Must run after all other properties are set, because it reads the properties at call time
    /// and overwrites m_sChecksumme.
    /// </summary>
    public void CalculateChecksum()
    {
      // The fields are joined in a fixed order with no separators, so only the joined text counts:
      // Name "ab" with Zustaendig "c" hashes the same as "a" with "bc".
      StringBuilder str = new StringBuilder();
      //Locale für die Datumsformatierung
      CultureInfo swCulture = new CultureInfo("de-ch");
      //alle Felder für die Checksumme aneinander hängen
      str.Append(this.Datensatznummer.ToString("0000000000"));
      // The culture is fixed so the time separator does not follow the thread culture; only whole
      // seconds are kept, so dates that differ below one second give the same text.
      str.Append(this.Erstellungsdatum.ToString("dd.MM.yyyy HH:mm:ss",swCulture));
      str.Append(this.Mutationsdatum.ToString("dd.MM.yyyy HH:mm:ss",swCulture));
      // Appending a null string adds nothing, so null and empty values yield the same checksum.
      str.Append(this.Kundennummer);
      str.Append(this.Anrede);
      str.Append(this.Name);
      str.Append(this.Zustaendig);
      str.Append(this.Strasse);
      str.Append(this.Postfach);
      str.Append(this.PlzOrt);
      str.Append(this.Telefon);
      str.Append(this.Telefax);
      str.Append(this.Email);
      str.Append(this.Url);
      str.Append(this.Gruppe);
      str.Append(this.Sprache);
      str.Append(this.Versandart);
      str.Append(this.Benutzername);
      // The password text is part of the hash input, so changing only the password changes the
      // checksum.
      str.Append(this.Passwort);
      str.Append(this.WeitereFelder);

      //checksumme berechnen
      SHA1 sha = new SHA1CryptoServiceProvider();
      //Checksumme als Base64 string ablegen
      this.m_sChecksumme = System.Convert.ToBase64String(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(str.ToString())));
      // The SHA1 instance is disposed, then the locals are cleared.
      str = null;
      // SHA-1 gives 20 bytes, which Base64 encodes as 28 characters ending in one '=' padding
      // sign.
      sha.Dispose();
      sha = null;
      
    }
  }

}
