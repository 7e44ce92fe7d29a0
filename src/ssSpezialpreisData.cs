/*
 * Holds one special-price record: scalar record numbers and strings plus three arrays of nine
 * entries each (m_iMenge, m_dPreis, m_bProzent). Both constructors create the arrays. They are
 * read and written through 1-based Get/Set methods that reject indices outside 1..9, and they are
 * also exposed whole through array properties. Serialization flattens each array into nine named
 * entries, and CalculateChecksum walks the same nine slots after the scalar fields before hashing
 * the text with SHA-1. The stored checksum changes only when CalculateChecksum runs, the
 * Checksumme property is assigned or an object is deserialized.
 */
using System;
using System.Text;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Globalization;

namespace Teldevia.BusPro.SyncData
{
    /// <summary>
    /// With custom serialization, the array fields are written element by element under separate
    /// names, not as arrays.
    /// </summary>
    [Serializable]
    public class ssSpezialpreisData: ISerializable
    {
        #region private or protected members

        /// <summary>
        /// Serialized, but not hashed.
        /// </summary>
        int        m_iSpezialpreisId;
        int        m_iDatensatznummer;
        int        m_iDatensatznummerKunde;
        string     m_sKundennummer;
        int        m_iDatensatznummerArtikel;
        string     m_sArtikelnummer;
        string     m_sKundengruppe;
        string     m_sArtikelgruppe;
        string     m_sWaehrung;
        string     m_sSteuercode;
        /// <summary>
        /// m_iMenge, m_dPreis and m_bProzent are handled in parallel. The Get/Set methods use one
        /// index for all three, and GetObjectData, the serialization constructor and
        /// CalculateChecksum each read nine entries from every array.
        /// </summary>
        int[]      m_iMenge;
        decimal[]  m_dPreis;
        bool[]     m_bProzent;
        string     m_sChecksumme;

        #endregion

        #region constructors and destructor

        /// <summary>
        /// Allocates the three arrays at nine entries each, all zero or false, so the Get/Set
        /// methods and CalculateChecksum work on a fresh object. Strings stay null.
        /// </summary>
        public ssSpezialpreisData()
        {
            m_iMenge = new int[9];
            m_dPreis = new decimal[9];
            m_bProzent = new bool[9];
        }

        //
        // this constructor is only used from clients and the server.
        // it should never be called from local application
        //
        public ssSpezialpreisData( SerializationInfo info, StreamingContext context )
        {
            // Scalar fields come first. Each name must match GetObjectData exactly, or
            // SerializationInfo throws.
            m_iSpezialpreisId        = info.GetInt32( "m_iSpezialpreisId" );
            m_iDatensatznummer       = info.GetInt32( "m_iDatensatznummer" );
            m_iDatensatznummerKunde  = info.GetInt32( "m_iDatensatznummerKunde" );
            m_sKundennummer          = info.GetString( "m_sKundennummer" );
            m_iDatensatznummerArtikel = info.GetInt32( "m_iDatensatznummerArtikel" );
            m_sArtikelnummer         = info.GetString( "m_sArtikelnummer" );
            m_sKundengruppe          = info.GetString( "m_sKundengruppe" );
            m_sArtikelgruppe         = info.GetString( "m_sArtikelgruppe" );
            m_sWaehrung              = info.GetString( "m_sWaehrung" );
            m_sSteuercode            = info.GetString( "m_sSteuercode" );
            m_sChecksumme            = info.GetString( "m_sChecksumme" );

            // The arrays are allocated here as well, because this constructor does not run the
            // default one.
            m_iMenge = new int[9];
            m_dPreis = new decimal[9];
            m_bProzent = new bool[9];

            // The names carry a 0-based suffix, so entry 1 of GetMenge travels as "m_iMenge0" and
            // entry 9 as "m_iMenge8".
            for( int i=0; i<9; i++ )
            {
                m_iMenge[i]          = info.GetInt32( "m_iMenge"     + i.ToString() );
                m_dPreis[i]          = info.GetDecimal( "m_dPreis"   + i.ToString() );
                m_bProzent[i]        = info.GetBoolean( "m_bProzent" + i.ToString() );
            }
        }

        #endregion

        #region ISerializable interface implementation

        //
        // this function is only called on the server side to send data over the net.
        // it should never be called from local application
        //
        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            info.AddValue( "m_iSpezialpreisId", m_iSpezialpreisId );
            info.AddValue( "m_iDatensatznummer", m_iDatensatznummer );
            info.AddValue( "m_iDatensatznummerKunde", m_iDatensatznummerKunde );
            info.AddValue( "m_sKundennummer", m_sKundennummer );
            info.AddValue( "m_iDatensatznummerArtikel", m_iDatensatznummerArtikel );
            info.AddValue( "m_sArtikelnummer", m_sArtikelnummer );
            info.AddValue( "m_sKundengruppe", m_sKundengruppe );
            info.AddValue( "m_sArtikelgruppe", m_sArtikelgruppe );
            info.AddValue( "m_sWaehrung", m_sWaehrung );
            info.AddValue( "m_sSteuercode", m_sSteuercode );
            info.AddValue( "m_sChecksumme", m_sChecksumme );

            // Reads indices 0 through 8 of each array, so every array must hold at least nine
            // entries when the object is serialized.
            for( int i=0; i<9; i++ )
            {
                info.AddValue( "m_iMenge"     + i.ToString(), m_iMenge[i] );
                info.AddValue( "m_dPreis"     + i.ToString(), m_dPreis[i] );
                info.AddValue( "m_bProzent"   + i.ToString(), m_bProzent[i] );
            }
        }

        #endregion

        #region public members

        public int SpezialpreisId
        {
            get { return m_iSpezialpreisId; }
            set { m_iSpezialpreisId = value; }
        }
        public int Datensatznummer
        {
            get { return m_iDatensatznummer; }
            set { m_iDatensatznummer = value; }
        }
        public int DatensatznummerKunde
        {
            get { return m_iDatensatznummerKunde; }
            set { m_iDatensatznummerKunde = value; }
        }
        public string Kundennummer
        {
            get { return m_sKundennummer; }
            set { m_sKundennummer = value; }
        }
        public int DatensatznummerArtikel
        {
            get { return m_iDatensatznummerArtikel; }
            set { m_iDatensatznummerArtikel = value; }
        }
        public string Artikelnummer
        {
            get { return m_sArtikelnummer; }
            set { m_sArtikelnummer = value; }
        }
        public string Kundengruppe
        {
            get { return m_sKundengruppe; }
            set { m_sKundengruppe = value; }
        }
        public string Artikelgruppe
        {
            get { return m_sArtikelgruppe; }
            set { m_sArtikelgruppe = value; }
        }
        public string Waehrung
        {
            get { return m_sWaehrung; }
            set { m_sWaehrung = value; }
        }
        public string Steuercode
        {
            get { return m_sSteuercode; }
            set { m_sSteuercode = value; }
        }
        /// <summary>
        /// Access is 1-based: iEntryId 1 maps to slot 0 and 9 maps to slot 8. Zero, a negative
        /// value or anything above 9 throws IndexOutOfRangeException.
        /// </summary>
        public int GetMenge( int iEntryId )
        {
            if( iEntryId > 0 && iEntryId <= 9 )
                return m_iMenge[iEntryId-1];
            else
                throw new IndexOutOfRangeException();
        }
        /// <summary>
        /// Uses the same 1..9 range check as GetMenge and overwrites the slot in place.
        /// </summary>
        public void SetMenge( int iEntryId, int iMenge )
        {
            if( iEntryId > 0 && iEntryId <= 9 )
                m_iMenge[iEntryId-1] = iMenge;
            else
                throw new IndexOutOfRangeException();

        }
        public decimal GetPreis( int iEntryId )
        {
            if( iEntryId > 0 && iEntryId <= 9 )
                return m_dPreis[iEntryId-1];
            else
                throw new IndexOutOfRangeException();
        }
        public void SetPreis( int iEntryId, decimal dPreis )
        {
            if( iEntryId > 0 && iEntryId <= 9 )
                m_dPreis[iEntryId-1] = dPreis;
            else
                throw new IndexOutOfRangeException();
        }
        public bool GetProzent( int iEntryId )
        {
            if( iEntryId > 0 && iEntryId <= 9 )
                return m_bProzent[iEntryId-1];
            else
                throw new IndexOutOfRangeException();
        }
        public void SetProzent( int iEntryId, bool bProzent )
        {
            if( iEntryId > 0 && iEntryId <= 9 )
                m_bProzent[iEntryId-1] = bProzent;
            else
                throw new IndexOutOfRangeException();
        }

        /// <summary>
        /// Returns the internal array, so element writes through it change this record. Assigning
        /// replaces the array that every other member uses.
        /// </summary>
        public int[] Menge
        {
            get { return m_iMenge; }
            set { m_iMenge = value; }
        }
        public decimal[] Preis
        {
            get { return m_dPreis; }
            set { m_dPreis = value; }
        }
        public bool[] Prozent
        {
            get { return m_bProzent; }
            set { m_bProzent = value; }
        }
        public string Checksumme
        {
            get { return m_sChecksumme; }
            set { m_sChecksumme = value; }
        }

        #endregion

        #region public members

        /// <summary>
        /// Appends the record numbers and strings, then for each slot 1..9 the quantity, the price
        /// and the flag in that order, and stores the Base64 SHA-1 of the UTF-8 text.
        /// SpezialpreisId is left out. A slot still at its defaults contributes "0000000000",
        /// "00000000000000000000.0000" and "False".
        /// </summary>
        public void CalculateChecksum()
        {
            StringBuilder stringBuilder = new StringBuilder();

            // Passed only to the price formatting. The integers are formatted without it.
            CultureInfo culture = new CultureInfo( "de-ch" );

            // Ten-digit zero padding, for example 305 gives "0000000305".
            stringBuilder.Append( Datensatznummer.ToString( "0000000000" ) );
            stringBuilder.Append( DatensatznummerKunde.ToString( "0000000000" ) );
            stringBuilder.Append( Kundennummer );
            stringBuilder.Append( DatensatznummerArtikel.ToString( "0000000000" ) );
            stringBuilder.Append( Artikelnummer );
            stringBuilder.Append( Kundengruppe );
            stringBuilder.Append( Artikelgruppe );
            stringBuilder.Append( Waehrung );
            stringBuilder.Append( Steuercode );

            // The loop goes through the 1-based getters, so it runs from 1 to 9 rather than 0 to
            // 8.
            for( int i=1; i<=9; i++ )
            {
                stringBuilder.Append( GetMenge( i ).ToString( "0000000000" ) );
                // The fixed culture keeps the decimal separator the same on every machine, so 3.5
                // becomes "00000000000000000003.5000".
                stringBuilder.Append( GetPreis( i ).ToString( "00000000000000000000.0000", culture ) );
                // bool.ToString gives "True" or "False" whatever the culture.
                stringBuilder.Append( GetProzent( i ).ToString() );
            }

            // A new SHA-1 provider is created each call, and its 20-byte digest becomes 28 Base64
            // characters.
            System.Security.Cryptography.HashAlgorithm  myHashAlgorithm = new System.Security.Cryptography.SHA1CryptoServiceProvider();
            m_sChecksumme = Convert.ToBase64String( myHashAlgorithm.ComputeHash( System.Text.Encoding.UTF8.GetBytes( stringBuilder.ToString() ) ) );

            stringBuilder = null;
            // Releases the provider once the digest is stored.
            myHashAlgorithm.Dispose();
            myHashAlgorithm = null;
        }

        #endregion
    }
}
