/*
 * Holds one customer record as string fields plus an id, a record number and two dates, serializes
 * it under names equal to its field names, and computes a Base64 SHA-1 checksum over it.
 * GetObjectData and the serialization constructor must list the same names, because the reader
 * looks each one up by name. CalculateChecksum follows the same scheme as ssArtikelData: a
 * ten-digit record number, second-precision dates in a fixed culture, then every string field in
 * declaration order with no separators, hashed as UTF-8. The stored checksum changes only when
 * CalculateChecksum runs or the Checksumme property is assigned.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Globalization;
using System.Runtime.Serialization;

namespace Teldevia.BusPro.SyncData
{
    /// <summary>
    /// With custom serialization, the wire form is set by the name lists in GetObjectData and the
    /// constructor, not by the field declarations.
    /// </summary>
    [Serializable]
    public class ssDebitorData: ISerializable
    {
        #region private or protected members

        /// <summary>
        /// Serialized, but not part of the checksum text.
        /// </summary>
        int        m_iDebitorId;
        int        m_iDatensatznummer;
        DateTime   m_dErstellungsdatum;
        DateTime   m_dMutationsdatum;
        string     m_sKundennummer;
        string     m_sAnrede;
        string     m_sName;
        string     m_sZustaendig;
        string     m_sStrasse;
        string     m_sPostfach;
        string     m_sPlzOrt;
        string     m_sTelefon;
        string     m_sTelefax;
        string     m_sEmail;
        string     m_sUrl;
        string     m_sGruppe;
        string     m_sSprache;
        string     m_sVersandart;
        string     m_sBenutzername;
        string     m_sPasswort;
        /// <summary>
        /// Holds the 28-character Base64 SHA-1 text set by CalculateChecksum, by the property or by
        /// deserialization. It is never hashed itself.
        /// </summary>
        string     m_sChecksumme;

        #endregion

        #region constructors and destructor

        /// <summary>
        /// Fields stay null, zero or DateTime.MinValue until they are set through the properties.
        /// </summary>
        public ssDebitorData()
        {
        }

        //
        // this constructor is only used from clients and the server.
        // it should never be called from local application
        //
        public ssDebitorData( SerializationInfo info, StreamingContext context )
        {
            // Each lookup is by exact name. If the sender left one out, SerializationInfo throws
            // and the object is not built.
            m_iDebitorId            = info.GetInt32( "m_iDebitorId" );
            m_iDatensatznummer      = info.GetInt32( "m_iDatensatznummer" );
            m_dErstellungsdatum     = info.GetDateTime( "m_dErstellungsdatum" );
            m_dMutationsdatum       = info.GetDateTime( "m_dMutationsdatum" );
            m_sKundennummer         = info.GetString( "m_sKundennummer" );
            m_sAnrede               = info.GetString( "m_sAnrede" );
            m_sName                 = info.GetString( "m_sName" );
            m_sZustaendig           = info.GetString( "m_sZustaendig" );
            m_sStrasse              = info.GetString( "m_sStrasse" );
            m_sPostfach             = info.GetString( "m_sPostfach" );
            m_sPlzOrt               = info.GetString( "m_sPlzOrt" );
            m_sTelefon              = info.GetString( "m_sTelefon" );
            m_sTelefax              = info.GetString( "m_sTelefax" );
            m_sEmail                = info.GetString( "m_sEmail" );
            m_sUrl                  = info.GetString( "m_sUrl" );
            m_sGruppe               = info.GetString( "m_sGruppe" );
            m_sSprache              = info.GetString( "m_sSprache" );
            m_sVersandart           = info.GetString( "m_sVersandart" );
            m_sBenutzername         = info.GetString( "m_sBenutzername" );
            m_sPasswort             = info.GetString( "m_sPasswort" );
            // The checksum is taken as received, not recomputed.
            m_sChecksumme           = info.GetString( "m_sChecksumme" );
        }

        #endregion

        #region ISerializable interface implementation

        //
        // this function is only called on the server side to send data over the net.
        // it should never be called from local application
        //
        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            // Writes all 21 fields. Adding a field means adding it here and in the constructor,
            // and also in CalculateChecksum if the hash should cover it.
            info.AddValue( "m_iDebitorId",       m_iDebitorId );
            info.AddValue( "m_iDatensatznummer", m_iDatensatznummer );
            info.AddValue( "m_dErstellungsdatum", m_dErstellungsdatum );
            info.AddValue( "m_dMutationsdatum",  m_dMutationsdatum );
            info.AddValue( "m_sKundennummer",    m_sKundennummer );
            info.AddValue( "m_sAnrede",          m_sAnrede );
            info.AddValue( "m_sName",            m_sName );
            info.AddValue( "m_sZustaendig",      m_sZustaendig );
            info.AddValue( "m_sStrasse",         m_sStrasse );
            info.AddValue( "m_sPostfach",        m_sPostfach );
            info.AddValue( "m_sPlzOrt",          m_sPlzOrt );
            info.AddValue( "m_sTelefon",         m_sTelefon );
            info.AddValue( "m_sTelefax",         m_sTelefax );
            info.AddValue( "m_sEmail",           m_sEmail );
            info.AddValue( "m_sUrl",             m_sUrl );
            info.AddValue( "m_sGruppe",          m_sGruppe );
            info.AddValue( "m_sSprache",         m_sSprache );
            info.AddValue( "m_sVersandart",      m_sVersandart );
            info.AddValue( "m_sBenutzername",    m_sBenutzername );
            info.AddValue( "m_sPasswort",        m_sPasswort );
            info.AddValue( "m_sChecksumme",      m_sChecksumme );
        }

        #endregion

        #region public members

        /// <summary>
        /// These pass-through properties do no validation, and changing one leaves Checksumme
        /// stale.
        /// </summary>
        public int DebitorId
        {
            get { return m_iDebitorId; }
            set { m_iDebitorId = value; }
        }
        public int Datensatznummer
        {
            get { return m_iDatensatznummer; }
            set { m_iDatensatznummer = value; }
        }
        public DateTime Erstellungsdatum
        {
            get { return m_dErstellungsdatum; }
            set { m_dErstellungsdatum = value; }
        }
        public DateTime Mutationsdatum
        {
            get { return m_dMutationsdatum; }
            set { m_dMutationsdatum = value; }
        }
        public string Kundennummer
        {
            get { return m_sKundennummer; }
            set { m_sKundennummer = value; }
        }
        public string Anrede
        {
            get { return m_sAnrede; }
            set { m_sAnrede = value; }
        }
        public string Name
        {
            get { return m_sName; }
            set { m_sName = value; }
        }
        public string Zustaendig
        {
            get { return m_sZustaendig; }
            set { m_sZustaendig = value; }
        }
        public string Strasse
        {
            get { return m_sStrasse; }
            set { m_sStrasse = value; }
        }
        public string Postfach
        {
            get { return m_sPostfach; }
            set { m_sPostfach = value; }
        }
        public string PlzOrt
        {
            get { return m_sPlzOrt; }
            set { m_sPlzOrt = value; }
        }
        public string Telefon
        {
            get { return m_sTelefon; }
            set { m_sTelefon = value; }
        }
        public string Telefax
        {
            get { return m_sTelefax; }
            set { m_sTelefax = value; }
        }
        public string Email
        {
            get { return m_sEmail; }
            set { m_sEmail = value; }
        }
        public string Url
        {
            get { return m_sUrl; }
            set { m_sUrl = value; }
        }
        public string Gruppe
        {
            get { return m_sGruppe; }
            set { m_sGruppe = value; }
        }
        public string Sprache
        {
            get { return m_sSprache; }
            set { m_sSprache = value; }
        }
        public string Versandart
        {
            get { return m_sVersandart; }
            set { m_sVersandart = value; }
        }
        public string Benutzername
        {
            get { return m_sBenutzername; }
            set { m_sBenutzername = value; }
        }
        public string Passwort
        {
            get { return m_sPasswort; }
            set { m_sPasswort = value; }
        }
        public string Checksumme
        {
            get { return m_sChecksumme; }
            set { m_sChecksumme = value; }
        }

        #endregion

        #region public members

        /// <summary>
        /// Builds the hash text from Datensatznummer, both dates and the sixteen string fields in
        /// declaration order, then stores the Base64 SHA-1 of its UTF-8 bytes. DebitorId is not
        /// included. A null string adds nothing, exactly like an empty one.
        /// </summary>
        public void CalculateChecksum()
        {
            StringBuilder stringBuilder = new StringBuilder();

            // Only the two date strings use this culture, because no decimal is formatted here.
            CultureInfo culture = new CultureInfo( "de-ch" );

            // Ten-digit zero padding: 7 gives "0000000007".
            stringBuilder.Append( Datensatznummer.ToString( "0000000000" ) );
            // Whole-second precision, so milliseconds do not reach the hash.
            stringBuilder.Append( Erstellungsdatum.ToString( "dd.MM.yyyy HH:mm:ss", culture ) );
            stringBuilder.Append( Mutationsdatum.ToString( "dd.MM.yyyy HH:mm:ss", culture ) );
            // From here on, string fields are appended as they are. Reordering them changes every
            // checksum.
            stringBuilder.Append( Kundennummer );
            stringBuilder.Append( Anrede );
            stringBuilder.Append( Name );
            stringBuilder.Append( Zustaendig );
            stringBuilder.Append( Strasse );
            stringBuilder.Append( Postfach );
            stringBuilder.Append( PlzOrt );
            stringBuilder.Append( Telefon );
            stringBuilder.Append( Telefax );
            stringBuilder.Append( Email );
            stringBuilder.Append( Url );
            stringBuilder.Append( Gruppe );
            stringBuilder.Append( Sprache );
            stringBuilder.Append( Versandart );
            stringBuilder.Append( Benutzername );
            stringBuilder.Append( Passwort );

            // A fresh SHA-1 provider is created per call. ComputeHash returns 20 bytes, which
            // Base64 renders as 28 characters.
            System.Security.Cryptography.HashAlgorithm  myHashAlgorithm = new System.Security.Cryptography.SHA1CryptoServiceProvider();
            m_sChecksumme = Convert.ToBase64String( myHashAlgorithm.ComputeHash( System.Text.Encoding.UTF8.GetBytes( stringBuilder.ToString() ) ) );

            stringBuilder = null;
            // Releases the provider after the digest is taken.
            myHashAlgorithm.Dispose();
            myHashAlgorithm = null;
        }

        #endregion
    }
}
