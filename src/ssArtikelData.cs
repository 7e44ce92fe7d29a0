/*
 * Holds one article record as plain fields behind get/set properties, moves it through .NET custom
 * serialization under fixed names, and derives a Base64 SHA-1 text over most of the fields.
 * GetObjectData writes every field under a name equal to the field's own name, and the
 * serialization constructor reads the same names back, so both lists must change together when a
 * field is added or renamed. CalculateChecksum reads the properties, builds one fixed-format
 * string and stores the hash in m_sChecksumme, which the Checksumme property then returns. The
 * checksum is only as current as its last computation: setting any property afterwards leaves it
 * stale until CalculateChecksum runs again.
 */
using System;
using System.Text;
using System.Xml.Schema;
using System.Data;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Globalization;

namespace Teldevia.BusPro.SyncData
{
    /// <summary>
    /// Because the class implements ISerializable, the formatter calls GetObjectData to write and
    /// the (SerializationInfo, StreamingContext) constructor to read, instead of copying the
    /// declared fields by itself.
    /// </summary>
    [Serializable]
    public class ssArtikelData: ISerializable
    {
        #region private or protected members

        /// <summary>
        /// Serialized with the rest, but unlike m_iDatensatznummer it is left out of the checksum
        /// text.
        /// </summary>
        int        m_iArtikelId;
        int        m_iDatensatznummer;
        DateTime   m_dErstellungsdatum;
        DateTime   m_dMutationsdatum;
        string     m_sArtikelnummer;
        string     m_sBezeichnung1;
        string     m_sBezeichnung2;
        string     m_sBezeichnung3;
        string     m_sEinheit;
        int        m_iDezimalstellen;
        string     m_sGruppe;
        string     m_sLagerposition;
        int        m_iVstCode;
        int        m_iMwstCode;
        /// <summary>
        /// Decimal fields reach the checksum through a twenty-digit, four-decimal format, so values
        /// that differ only beyond the fourth decimal produce the same hash text.
        /// </summary>
        decimal    m_dPreisEk;
        decimal    m_dPreisVk;
        int        m_iPreiseinheit;
        string     m_sLieferantennummer;
        string     m_sBestellnummer;
        decimal    m_dBewertungspreis;
        int        m_iBestellmenge;
        int        m_iMindestbestand;
        string     m_sBeschreibung;
        decimal    m_dLagerBestellt;
        decimal    m_dLagerAnLager;
        decimal    m_dLagerReserviert;
        decimal    m_dLagerStorniert;
        decimal    m_dLagerVerkauft;
        string     m_sWeitereFelder;
        /// <summary>
        /// After CalculateChecksum this holds the Base64 form of a 20-byte SHA-1 digest, which is
        /// 28 characters. It is null until computed, assigned or deserialized, and it is never part
        /// of its own hash input.
        /// </summary>
        string     m_sChecksumme;

        #endregion

        #region constructors and destructor

        /// <summary>
        /// Leaves strings null, numbers zero and both dates at DateTime.MinValue, so callers fill
        /// the record through the properties.
        /// </summary>
        public ssArtikelData()
        {
        }

        //
        // this constructor is only used from clients and the server.
        // it should never be called from local application
        //
        public ssArtikelData( SerializationInfo info, StreamingContext context )
        {
            // Each value is looked up by the exact name GetObjectData wrote. If info lacks one of
            // these names, SerializationInfo throws and the object is not built.
            m_iArtikelId            = info.GetInt32( "m_iArtikelId" );
            m_iDatensatznummer      = info.GetInt32( "m_iDatensatznummer" );
            m_dErstellungsdatum     = info.GetDateTime( "m_dErstellungsdatum" );
            m_dMutationsdatum       = info.GetDateTime( "m_dMutationsdatum" );
            m_sArtikelnummer        = info.GetString( "m_sArtikelnummer" );
            m_sBezeichnung1         = info.GetString( "m_sBezeichnung1" );
            m_sBezeichnung2         = info.GetString( "m_sBezeichnung2" );
            m_sBezeichnung3         = info.GetString( "m_sBezeichnung3" );
            m_sEinheit              = info.GetString( "m_sEinheit" );
            m_iDezimalstellen       = info.GetInt32( "m_iDezimalstellen" );
            m_sGruppe               = info.GetString( "m_sGruppe" );
            m_sLagerposition        = info.GetString( "m_sLagerposition" );
            m_iVstCode              = info.GetInt32( "m_iVstCode" );
            m_iMwstCode             = info.GetInt32( "m_iMwstCode" );
            m_dPreisEk              = info.GetDecimal( "m_dPreisEk" );
            m_dPreisVk              = info.GetDecimal( "m_dPreisVk" );
            m_iPreiseinheit         = info.GetInt32( "m_iPreiseinheit" );
            m_sLieferantennummer    = info.GetString( "m_sLieferantennummer" );
            m_sBestellnummer        = info.GetString( "m_sBestellnummer" );
            m_dBewertungspreis      = info.GetDecimal( "m_dBewertungspreis" );
            m_iBestellmenge         = info.GetInt32( "m_iBestellmenge" );
            m_iMindestbestand       = info.GetInt32( "m_iMindestbestand" );
            m_sBeschreibung         = info.GetString( "m_sBeschreibung" );
            m_dLagerBestellt        = info.GetDecimal( "m_dLagerBestellt" );
            m_dLagerAnLager         = info.GetDecimal( "m_dLagerAnLager" );
            m_dLagerReserviert      = info.GetDecimal( "m_dLagerReserviert" );
            m_dLagerStorniert       = info.GetDecimal( "m_dLagerStorniert" );
            m_dLagerVerkauft        = info.GetDecimal( "m_dLagerVerkauft" );
            m_sWeitereFelder        = info.GetString( "m_sWeitereFelder" );
            // The checksum is taken as received, not recomputed, so it still reflects whatever the
            // sender last computed or assigned.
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
            // Writes all 30 fields, the stored checksum included. Reading is by name, so the order
            // here does not have to match the constructor.
            info.AddValue( "m_iArtikelId",       m_iArtikelId );
            info.AddValue( "m_iDatensatznummer", m_iDatensatznummer );
            info.AddValue( "m_dErstellungsdatum", m_dErstellungsdatum );
            info.AddValue( "m_dMutationsdatum",  m_dMutationsdatum );
            info.AddValue( "m_sArtikelnummer",   m_sArtikelnummer );
            info.AddValue( "m_sBezeichnung1",    m_sBezeichnung1 );
            info.AddValue( "m_sBezeichnung2",    m_sBezeichnung2 );
            info.AddValue( "m_sBezeichnung3",    m_sBezeichnung3 );
            info.AddValue( "m_sEinheit",         m_sEinheit );
            info.AddValue( "m_iDezimalstellen",  m_iDezimalstellen );
            info.AddValue( "m_sGruppe",          m_sGruppe );
            info.AddValue( "m_sLagerposition",   m_sLagerposition );
            info.AddValue( "m_iVstCode",         m_iVstCode );
            info.AddValue( "m_iMwstCode",        m_iMwstCode );
            info.AddValue( "m_dPreisEk",         m_dPreisEk );
            info.AddValue( "m_dPreisVk",         m_dPreisVk );
            info.AddValue( "m_iPreiseinheit",    m_iPreiseinheit );
            info.AddValue( "m_sLieferantennummer", m_sLieferantennummer );
            info.AddValue( "m_sBestellnummer",   m_sBestellnummer );
            info.AddValue( "m_dBewertungspreis", m_dBewertungspreis );
            info.AddValue( "m_iBestellmenge",    m_iBestellmenge );
            info.AddValue( "m_iMindestbestand",  m_iMindestbestand );
            info.AddValue( "m_sBeschreibung",    m_sBeschreibung );
            info.AddValue( "m_dLagerBestellt",   m_dLagerBestellt );
            info.AddValue( "m_dLagerAnLager",    m_dLagerAnLager );
            info.AddValue( "m_dLagerReserviert", m_dLagerReserviert );
            info.AddValue( "m_dLagerStorniert",  m_dLagerStorniert );
            info.AddValue( "m_dLagerVerkauft",   m_dLagerVerkauft );
            info.AddValue( "m_sWeitereFelder",   m_sWeitereFelder );
            info.AddValue( "m_sChecksumme",      m_sChecksumme );
        }

        #endregion

        #region public members

        /// <summary>
        /// Each property passes its value straight through, with no validation or change tracking,
        /// and setting one does not refresh Checksumme.
        /// </summary>
        public int ArtikelId
        {
            get { return m_iArtikelId; }
            set { m_iArtikelId = value; }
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
        public string Artikelnummer
        {
            get { return m_sArtikelnummer; }
            set { m_sArtikelnummer = value; }
        }
        public string Bezeichnung1
        {
            get { return m_sBezeichnung1; }
            set { m_sBezeichnung1 = value; }
        }
        public string Bezeichnung2
        {
            get { return m_sBezeichnung2; }
            set { m_sBezeichnung2 = value; }
        }
        public string Bezeichnung3
        {
            get { return m_sBezeichnung3; }
            set { m_sBezeichnung3 = value; }
        }
        public string Einheit
        {
            get { return m_sEinheit; }
            set { m_sEinheit = value; }
        }
        public int Dezimalstellen
        {
            get { return m_iDezimalstellen; }
            set { m_iDezimalstellen = value; }
        }
        public string Gruppe
        {
            get { return m_sGruppe; }
            set { m_sGruppe = value; }
        }
        public string Lagerposition
        {
            get { return m_sLagerposition; }
            set { m_sLagerposition = value; }
        }
        public int VstCode
        {
            get { return m_iVstCode; }
            set { m_iVstCode = value; }
        }
        public int MwstCode
        {
            get { return m_iMwstCode; }
            set { m_iMwstCode = value; }
        }
        public decimal PreisEk
        {
            get { return m_dPreisEk; }
            set { m_dPreisEk = value; }
        }
        public decimal PreisVk
        {
            get { return m_dPreisVk; }
            set { m_dPreisVk = value; }
        }
        public int Preiseinheit
        {
            get { return m_iPreiseinheit; }
            set { m_iPreiseinheit = value; }
        }
        public string Lieferantennummer
        {
            get { return m_sLieferantennummer; }
            set { m_sLieferantennummer = value; }
        }
        public string Bestellnummer
        {
            get { return m_sBestellnummer; }
            set { m_sBestellnummer = value; }
        }
        public decimal Bewertungspreis
        {
            get { return m_dBewertungspreis; }
            set { m_dBewertungspreis = value; }
        }
        public int Bestellmenge
        {
            get { return m_iBestellmenge; }
            set { m_iBestellmenge = value; }
        }
        public int Mindestbestand
        {
            get { return m_iMindestbestand; }
            set { m_iMindestbestand = value; }
        }
        public string Beschreibung
        {
            get { return m_sBeschreibung; }
            set { m_sBeschreibung = value; }
        }
        public decimal LagerBestellt
        {
            get { return m_dLagerBestellt; }
            set { m_dLagerBestellt = value; }
        }
        public decimal LagerAnLager
        {
            get { return m_dLagerAnLager; }
            set { m_dLagerAnLager = value; }
        }
        public decimal LagerReserviert
        {
            get { return m_dLagerReserviert; }
            set { m_dLagerReserviert = value; }
        }
        public decimal LagerStorniert
        {
            get { return m_dLagerStorniert; }
            set { m_dLagerStorniert = value; }
        }
        public decimal LagerVerkauft
        {
            get { return m_dLagerVerkauft; }
            set { m_dLagerVerkauft = value; }
        }
        public string WeitereFelder
        {
            get { return m_sWeitereFelder; }
            set { m_sWeitereFelder = value; }
        }
        /// <summary>
        /// Settable so that a received or stored checksum can be placed on the object.
        /// CalculateChecksum overwrites it.
        /// </summary>
        public string Checksumme
        {
            get { return m_sChecksumme; }
            set { m_sChecksumme = value; }
        }

        #endregion

        #region public members

        /// <summary>
        /// Joins the fields from Datensatznummer through WeitereFelder with no separators, hashes
        /// the UTF-8 bytes with SHA-1 and stores the Base64 result in m_sChecksumme. ArtikelId and
        /// the checksum itself are left out. Any change to the field order, a format string or the
        /// culture changes every checksum this method produces.
        /// </summary>
        public void CalculateChecksum()
        {
            StringBuilder stringBuilder = new StringBuilder();

            // A fixed culture keeps the date and decimal text the same on every machine, whatever
            // the thread culture is.
            CultureInfo culture = new CultureInfo( "de-ch" );

            // Integers are zero-padded to ten digits, which covers any int value: 42 becomes
            // "0000000042" and -42 becomes "-0000000042".
            stringBuilder.Append( Datensatznummer.ToString( "0000000000" ) );
            // Dates go in at whole-second precision, so two values that differ only in
            // milliseconds give the same text. The DateTime Kind is not written.
            stringBuilder.Append( Erstellungsdatum.ToString( "dd.MM.yyyy HH:mm:ss", culture ) );
            stringBuilder.Append( Mutationsdatum.ToString( "dd.MM.yyyy HH:mm:ss", culture ) );
            // StringBuilder.Append with a null string adds nothing, so a null field and an empty
            // field give the same hash text.
            stringBuilder.Append( Artikelnummer );
            stringBuilder.Append( Bezeichnung1 );
            stringBuilder.Append( Bezeichnung2 );
            stringBuilder.Append( Bezeichnung3 );
            stringBuilder.Append( Einheit );
            stringBuilder.Append( Dezimalstellen.ToString( "0000000000" ) );
            stringBuilder.Append( Gruppe );
            stringBuilder.Append( Lagerposition );
            stringBuilder.Append( VstCode.ToString( "0000000000" ) );
            stringBuilder.Append( MwstCode.ToString( "0000000000" ) );
            // The value is rounded to four decimals and padded to twenty integer digits, so 12.5
            // becomes "00000000000000000012.5000". The fixed culture keeps the decimal separator
            // the same on every machine.
            stringBuilder.Append( PreisEk.ToString( "00000000000000000000.0000", culture ) );
            // Uses the same format as PreisEk. A value needing more than twenty integer digits
            // just makes the text longer, because the format does not cut digits off.
            stringBuilder.Append( PreisVk.ToString( "00000000000000000000.0000", culture ) );
            stringBuilder.Append( Preiseinheit.ToString( "0000000000" ) );
            stringBuilder.Append( Lieferantennummer );
            stringBuilder.Append( Bestellnummer );
            stringBuilder.Append( Bewertungspreis.ToString( "00000000000000000000.0000", culture ) );
            stringBuilder.Append( Bestellmenge.ToString( "0000000000" ) );
            stringBuilder.Append( Mindestbestand.ToString( "0000000000" ) );
            stringBuilder.Append( Beschreibung );
            // The five Lager values are decimals and use the price format, so 3 becomes
            // "00000000000000000003.0000".
            stringBuilder.Append( LagerBestellt.ToString( "00000000000000000000.0000", culture ) );
            stringBuilder.Append( LagerAnLager.ToString( "00000000000000000000.0000", culture ) );
            stringBuilder.Append( LagerReserviert.ToString( "00000000000000000000.0000", culture ) );
            stringBuilder.Append( LagerStorniert.ToString( "00000000000000000000.0000", culture ) );
            stringBuilder.Append( LagerVerkauft.ToString( "00000000000000000000.0000", culture ) );
            // WeitereFelder is appended as it is, as the last part of the hash text.
            stringBuilder.Append( WeitereFelder );

            // A new hash object is created on every call, so calls on different records share no
            // hash state.
            System.Security.Cryptography.HashAlgorithm  myHashAlgorithm = new System.Security.Cryptography.SHA1CryptoServiceProvider();
            // The text is encoded as UTF-8 before hashing, so non-ASCII characters contribute
            // their multi-byte forms and the result does not depend on the system code page.
            m_sChecksumme = Convert.ToBase64String( myHashAlgorithm.ComputeHash( System.Text.Encoding.UTF8.GetBytes( stringBuilder.ToString() ) ) );

            stringBuilder = null;
            // Releases the hash provider once the digest has been stored.
            myHashAlgorithm.Dispose();
            myHashAlgorithm = null;
        }

        #endregion
    }
}
