/*
 * Tests for the sync records: each record's checksum must follow only the fields it hashes and
 * must not depend on the current culture. Each record must also come back unchanged from a
 * DataContractSerializer round trip. Three builders fill an article, a debitor and a special-price
 * record and compute the checksum last. RoundTrip writes a record to a memory stream and reads it
 * back, the way the records would cross the wire. Tests that switch the current culture restore it
 * in a finally block, so later tests on the thread see the original culture.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using Teldevia.BusPro.SyncData;
using Xunit;

public class SyncDataTests
{
    /// <summary>
    /// The serializer is built for the static type T. After writing, the stream sits at its end, so
    /// the position must be reset to zero or ReadObject would find no data.
    /// </summary>
    static T RoundTrip<T>( T record )
    {
        DataContractSerializer serializer = new DataContractSerializer( typeof( T ) );
        MemoryStream stream = new MemoryStream();
        serializer.WriteObject( stream, record );
        stream.Position = 0;
        return (T)serializer.ReadObject( stream );
    }

    /// <summary>
    /// Fills many fields with distinct values, including a negative MwstCode and a fractional
    /// LagerAnLager, so that both hashed and unhashed fields carry data.
    /// </summary>
    static ssArtikelData FilledArticle()
    {
        ssArtikelData a = new ssArtikelData();
        a.ArtikelId = 7; a.Datensatznummer = 42;
        a.Erstellungsdatum = new DateTime( 2021, 3, 5, 14, 7, 9 ); a.Mutationsdatum = new DateTime( 2022, 1, 2, 3, 4, 5 );
        a.Artikelnummer = "A-100"; a.Bezeichnung1 = "Schraube"; a.Bezeichnung2 = "M4x20"; a.Bezeichnung3 = "verzinkt";
        a.Einheit = "Stk"; a.Dezimalstellen = 2; a.Gruppe = "G1"; a.Lagerposition = "L-3";
        a.VstCode = 1; a.MwstCode = -2; a.PreisEk = 0.2m; a.PreisVk = 0.35m; a.Preiseinheit = 100;
        a.Lieferantennummer = "L-9"; a.Bestellnummer = "B-1"; a.Bewertungspreis = 0.25m;
        a.Bestellmenge = 500; a.Mindestbestand = 50; a.Beschreibung = "Zylinderkopf";
        a.LagerBestellt = 1; a.LagerAnLager = 12.5m; a.LagerReserviert = 2; a.LagerStorniert = 3; a.LagerVerkauft = 4;
        a.WeitereFelder = "x=1";
        // The checksum is taken after every assignment so that it covers the values set above. The
        // tests call it again after each change before they compare.
        a.CalculateChecksum();
        return a;
    }

    static ssDebitorData2 FilledDebitor()
    {
        ssDebitorData2 d = new ssDebitorData2();
        d.DebitorId = 3; d.Datensatznummer = 11; d.Erstellungsdatum = new DateTime( 2020, 6, 1, 8, 0, 0 );
        d.Kundennummer = "K-1"; d.Name = "Muster AG"; d.PlzOrt = "8000 Zuerich"; d.Email = "info@example.ch";
        d.Benutzername = "muster"; d.Passwort = "geheim"; d.WeitereFelder = "a=1";
        d.CalculateChecksum();
        return d;
    }

    /// <summary>
    /// Fills all nine tiers from the same formula. For example, tier 3 gets Menge 30, Preis 3.5 and
    /// Prozent false, while tier 4 gets Prozent true. Only even tiers are true, so tier 9 starts
    /// out false.
    /// </summary>
    static ssSpezialpreisData FilledSpezialpreis()
    {
        ssSpezialpreisData s = new ssSpezialpreisData();
        s.SpezialpreisId = 5; s.Datensatznummer = 8; s.Kundennummer = "K-1"; s.Artikelnummer = "A-100"; s.Waehrung = "CHF";
        for( int i = 1; i <= 9; i++ )
        {
            s.SetMenge( i, i * 10 );
            s.SetPreis( i, i + 0.5m );
            s.SetProzent( i, i % 2 == 0 );
        }
        s.CalculateChecksum();
        return s;
    }

    [Fact]
    public void ArticleChecksumIsPinnedAndFollowsHashedFieldsOnly()
    {
        // The culture is saved so that the finally block can put it back even when an assertion
        // fails.
        CultureInfo before = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        try
        {
            ssArtikelData a = FilledArticle();
            // The expected value is pinned under the invariant culture. Changing ArtikelId must
            // leave it untouched, but changing LagerVerkauft must alter it.
            Assert.Equal( "guz543vCmStxBbSXhbL0/4DnbDE=", a.Checksumme );
            a.ArtikelId = 8;
            a.CalculateChecksum();
            Assert.Equal( "guz543vCmStxBbSXhbL0/4DnbDE=", a.Checksumme );
            a.LagerVerkauft = 5;
            a.CalculateChecksum();
            Assert.NotEqual( "guz543vCmStxBbSXhbL0/4DnbDE=", a.Checksumme );
            // de-DE writes decimals with a comma. A freshly built article must still produce the
            // pinned value, so the checksum must not follow the current culture.
            CultureInfo.CurrentCulture = new CultureInfo( "de-DE" );
            Assert.Equal( "guz543vCmStxBbSXhbL0/4DnbDE=", FilledArticle().Checksumme );
        }
        finally
        {
            CultureInfo.CurrentCulture = before;
        }
    }

    [Fact]
    public void ArticleComesBackThroughSerializer()
    {
        // Recomputing the checksum on the received copy must give the sent value. This shows the
        // hashed fields, such as the dates and 12.5, survive the serializer exactly.
        ssArtikelData sent = FilledArticle();
        ssArtikelData back = RoundTrip( sent );
        Assert.Equal( 7, back.ArtikelId );
        Assert.Equal( sent.Erstellungsdatum, back.Erstellungsdatum );
        Assert.Equal( 12.5m, back.LagerAnLager );
        Assert.Equal( sent.Checksumme, back.Checksumme );
        back.CalculateChecksum();
        Assert.Equal( sent.Checksumme, back.Checksumme );
    }

    [Fact]
    public void DebitorChecksumFollowsHashedFieldsOnly()
    {
        // Only three fields are set. The checksum string is expected to be 28 characters long even
        // for this sparse record.
        ssDebitorData d = new ssDebitorData();
        d.Kundennummer = "K-1"; d.Name = "Muster AG"; d.Passwort = "geheim";
        d.CalculateChecksum();
        string first = d.Checksumme;
        Assert.Equal( 28, first.Length );
        // DebitorId is left out of the hash, but Passwort is part of it.
        d.DebitorId = 99;
        d.CalculateChecksum();
        Assert.Equal( first, d.Checksumme );
        d.Passwort = "anders";
        d.CalculateChecksum();
        Assert.NotEqual( first, d.Checksumme );
    }

    [Fact]
    public void DebitorComesBackThroughSerializer()
    {
        ssDebitorData sent = new ssDebitorData();
        sent.DebitorId = 3; sent.Mutationsdatum = new DateTime( 2020, 6, 1, 8, 0, 0 );
        sent.Kundennummer = "K-1"; sent.Name = "Muster AG"; sent.Versandart = "Post"; sent.Passwort = "geheim";
        sent.CalculateChecksum();
        ssDebitorData back = RoundTrip( sent );
        Assert.Equal( 3, back.DebitorId );
        Assert.Equal( sent.Mutationsdatum, back.Mutationsdatum );
        Assert.Equal( "Post", back.Versandart );
        Assert.Equal( sent.Checksumme, back.Checksumme );
        back.CalculateChecksum();
        Assert.Equal( sent.Checksumme, back.Checksumme );
    }

    [Fact]
    public void Debitor2ChecksumIncludesWeitereFelderButNotId()
    {
        // Unlike the ID, WeitereFelder on this record feeds the checksum, so changing "a=1" to
        // "a=2" must change the result.
        ssDebitorData2 d = FilledDebitor();
        string first = d.Checksumme;
        d.DebitorId = 99;
        d.CalculateChecksum();
        Assert.Equal( first, d.Checksumme );
        d.WeitereFelder = "a=2";
        d.CalculateChecksum();
        Assert.NotEqual( first, d.Checksumme );
    }

    [Fact]
    public void Debitor2ComesBackThroughSerializer()
    {
        ssDebitorData2 sent = FilledDebitor();
        ssDebitorData2 back = RoundTrip( sent );
        Assert.Equal( 3, back.DebitorId );
        Assert.Equal( "a=1", back.WeitereFelder );
        Assert.Equal( sent.Checksumme, back.Checksumme );
        back.CalculateChecksum();
        Assert.Equal( sent.Checksumme, back.Checksumme );
    }

    [Fact]
    public void ShopInformationComesBackThroughSerializer()
    {
        // Fields are set only in spots, and only those are compared after the round trip. No
        // checksum is computed for this record here.
        ssShopInformation sent = new ssShopInformation();
        sent.ShopId = 1; sent.ShopUrl = "https://shop.example.ch"; sent.Firma = "Muster AG"; sent.Ort = "Bern";
        sent.MaxArtikel = 500; sent.BildBreite1 = 120; sent.BildHoehe3 = 480;
        ssShopInformation back = RoundTrip( sent );
        Assert.Equal( 1, back.ShopId );
        Assert.Equal( "https://shop.example.ch", back.ShopUrl );
        Assert.Equal( "Muster AG", back.Firma );
        Assert.Equal( "Bern", back.Ort );
        Assert.Equal( 500, back.MaxArtikel );
        Assert.Equal( 120, back.BildBreite1 );
        Assert.Equal( 480, back.BildHoehe3 );
    }

    [Fact]
    public void TiersOneToNineMapToIndexZeroToEight()
    {
        // Tier numbers are 1-based, so tier 1 lands at index 0 and tier 9 at index 8 in the public
        // arrays.
        ssSpezialpreisData s = new ssSpezialpreisData();
        s.SetMenge( 1, 10 ); s.SetPreis( 1, 1.5m ); s.SetProzent( 1, true );
        s.SetMenge( 9, 90 ); s.SetPreis( 9, 9.5m ); s.SetProzent( 9, true );
        Assert.Equal( 10, s.Menge[0] ); Assert.Equal( 1.5m, s.Preis[0] ); Assert.True( s.Prozent[0] );
        Assert.Equal( 90, s.Menge[8] ); Assert.Equal( 9.5m, s.Preis[8] ); Assert.True( s.Prozent[8] );
        Assert.Equal( 90, s.GetMenge( 9 ) ); Assert.Equal( 1.5m, s.GetPreis( 1 ) ); Assert.True( s.GetProzent( 9 ) );
        // Tiers 0 and 10 lie just outside the range. Getters and setters alike are expected to
        // throw IndexOutOfRangeException for them.
        foreach( int tier in new[] { 0, 10 } )
        {
            Assert.Throws<IndexOutOfRangeException>( () => s.GetMenge( tier ) );
            Assert.Throws<IndexOutOfRangeException>( () => s.SetPreis( tier, 1m ) );
            Assert.Throws<IndexOutOfRangeException>( () => s.GetProzent( tier ) );
        }
    }

    [Fact]
    public void SpezialpreisChecksumFollowsTiersButNotId()
    {
        CultureInfo before = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        try
        {
            ssSpezialpreisData s = FilledSpezialpreis();
            string first = s.Checksumme;
            s.SpezialpreisId = 99;
            s.CalculateChecksum();
            Assert.Equal( first, s.Checksumme );
            // Recomputing under de-DE, where the tier prices would print with a comma, must give
            // the same checksum as under the invariant culture.
            CultureInfo.CurrentCulture = new CultureInfo( "de-DE" );
            s.CalculateChecksum();
            Assert.Equal( first, s.Checksumme );
            // Tier 9 was filled with Prozent false because 9 is odd, so setting it to true is a
            // real change and must change the checksum.
            s.SetProzent( 9, true );
            s.CalculateChecksum();
            Assert.NotEqual( first, s.Checksumme );
        }
        finally
        {
            CultureInfo.CurrentCulture = before;
        }
    }

    [Fact]
    public void SpezialpreisComesBackWithNineTiers()
    {
        ssSpezialpreisData sent = FilledSpezialpreis();
        ssSpezialpreisData back = RoundTrip( sent );
        Assert.Equal( 5, back.SpezialpreisId );
        // Assert.Equal compares the arrays element by element, so all nine tiers of all three
        // arrays must match.
        Assert.Equal( sent.Menge, back.Menge );
        Assert.Equal( sent.Preis, back.Preis );
        Assert.Equal( sent.Prozent, back.Prozent );
        Assert.Equal( sent.Checksumme, back.Checksumme );
    }
}
