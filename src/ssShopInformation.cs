/*
 * Holds shop settings (an id, several strings, MaxArtikel and three numbered BildBreite/BildHoehe
 * pairs) and carries them through .NET custom serialization. GetObjectData writes each field under
 * its own field name and the serialization constructor reads the same names back, so the two lists
 * must change together. Unlike ssArtikelData, ssDebitorData and ssSpezialpreisData, it has no
 * checksum and no CalculateChecksum, so nothing here detects a changed value.
 */
using System;
using System.Text;
using System.Xml.Schema;
using System.Data;
using System.Runtime.Serialization;
using System.Security.Cryptography;

namespace Teldevia.BusPro.SyncData
{
    /// <summary>
    /// The formatter uses GetObjectData and the info constructor rather than the field
    /// declarations, so a new field is only transferred once it appears in both.
    /// </summary>
    [Serializable]
    public class ssShopInformation: ISerializable
    {
        #region private or protected members

        int        m_iShopId;
        string     m_sShopUrl;
        string     m_sFirma;
        string     m_sVorname;
        string     m_sNachname;
        string     m_sPlz;
        string     m_sOrt;
        /// <summary>
        /// A plain int with no bound enforced by this class.
        /// </summary>
        int        m_iMaxArtikel;
        /// <summary>
        /// Three numbered BildBreite/BildHoehe pairs. Each is serialized under its own name, with
        /// the number as part of that name.
        /// </summary>
        int        m_iBildBreite1;
        int        m_iBildHoehe1;
        int        m_iBildBreite2;
        int        m_iBildHoehe2;
        int        m_iBildBreite3;
        int        m_iBildHoehe3;

        #endregion

        #region constructors and destructor

        /// <summary>
        /// Strings stay null and ints zero until they are set.
        /// </summary>
        public ssShopInformation()
        {
        }

        //
        // this constructor is only used from clients and the server.
        // it should never be called from local application
        //
        public ssShopInformation( SerializationInfo info, StreamingContext context )
        {
            // Lookups are by name, and a missing entry makes SerializationInfo throw.
            m_iShopId        = info.GetInt32( "m_iShopId" );
            m_sShopUrl       = info.GetString( "m_sShopUrl" );
            m_sFirma         = info.GetString( "m_sFirma" );
            m_sVorname       = info.GetString( "m_sVorname" );
            m_sNachname      = info.GetString( "m_sNachname" );
            m_sPlz           = info.GetString( "m_sPlz" );
            m_sOrt           = info.GetString( "m_sOrt" );
            m_iMaxArtikel    = info.GetInt32( "m_iMaxArtikel" );
            m_iBildBreite1   = info.GetInt32( "m_iBildBreite1" );
            m_iBildHoehe1    = info.GetInt32( "m_iBildHoehe1" );
            m_iBildBreite2   = info.GetInt32( "m_iBildBreite2" );
            m_iBildHoehe2    = info.GetInt32( "m_iBildHoehe2" );
            m_iBildBreite3   = info.GetInt32( "m_iBildBreite3" );
            m_iBildHoehe3    = info.GetInt32( "m_iBildHoehe3" );
        }

        #endregion

        #region ISerializable interface implementation

        //
        // this function is only called on the server side to send data over the net.
        // it should never be called from local application
        //
        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            // Writes all 14 fields. The order does not matter to the reader, which looks each one
            // up by name.
            info.AddValue( "m_iShopId",        m_iShopId );
            info.AddValue( "m_sShopUrl",       m_sShopUrl );
            info.AddValue( "m_sFirma",         m_sFirma );
            info.AddValue( "m_sVorname",       m_sVorname );
            info.AddValue( "m_sNachname",      m_sNachname );
            info.AddValue( "m_sPlz",           m_sPlz );
            info.AddValue( "m_sOrt",           m_sOrt );
            info.AddValue( "m_iMaxArtikel",    m_iMaxArtikel );
            info.AddValue( "m_iBildBreite1",   m_iBildBreite1 );
            info.AddValue( "m_iBildHoehe1",    m_iBildHoehe1 );
            info.AddValue( "m_iBildBreite2",   m_iBildBreite2 );
            info.AddValue( "m_iBildHoehe2",    m_iBildHoehe2 );
            info.AddValue( "m_iBildBreite3",   m_iBildBreite3 );
            info.AddValue( "m_iBildHoehe3",    m_iBildHoehe3 );
        }

        #endregion

        #region public members

        /// <summary>
        /// The properties pass values through with no checks.
        /// </summary>
        public int ShopId
        {
            get { return m_iShopId; }
            set { m_iShopId = value; }
        }
        public string ShopUrl
        {
            get { return m_sShopUrl; }
            set { m_sShopUrl = value; }
        }
        public string Firma
        {
            get { return m_sFirma; }
            set { m_sFirma = value; }
        }
        public string Vorname
        {
            get { return m_sVorname; }
            set { m_sVorname = value; }
        }
        public string Nachname
        {
            get { return m_sNachname; }
            set { m_sNachname = value; }
        }
        public string Plz
        {
            get { return m_sPlz; }
            set { m_sPlz = value; }
        }
        public string Ort
        {
            get { return m_sOrt; }
            set { m_sOrt = value; }
        }
        public int MaxArtikel
        {
            get { return m_iMaxArtikel; }
            set { m_iMaxArtikel = value; }
        }
        public int BildBreite1
        {
            get { return m_iBildBreite1; }
            set { m_iBildBreite1 = value; }
        }
        public int BildHoehe1
        {
            get { return m_iBildHoehe1; }
            set { m_iBildHoehe1 = value; }
        }
        public int BildBreite2
        {
            get { return m_iBildBreite2; }
            set { m_iBildBreite2 = value; }
        }
        public int BildHoehe2
        {
            get { return m_iBildHoehe2; }
            set { m_iBildHoehe2 = value; }
        }
        public int BildBreite3
        {
            get { return m_iBildBreite3; }
            set { m_iBildBreite3 = value; }
        }
        public int BildHoehe3
        {
            get { return m_iBildHoehe3; }
            set { m_iBildHoehe3 = value; }
        }
        #endregion
    }
}
