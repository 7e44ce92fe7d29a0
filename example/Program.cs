// Example: the other side's part of the exchange. Each article from the command line (number,
// description, sales price) gets its checksum, the list goes through DataContractSerializer into
// a stream as it would go over the net, and is read back and printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using Teldevia.BusPro.SyncData;

if( args.Length == 0 || args.Length % 3 != 0 )
{
    Console.Error.WriteLine( "usage: example ARTIKELNUMMER BEZEICHNUNG PREIS_VK [ARTIKELNUMMER BEZEICHNUNG PREIS_VK ...]" );
    return 1;
}

List<ssArtikelData> sent = new List<ssArtikelData>();
for( int i = 0; i < args.Length; i += 3 )
{
    ssArtikelData article = new ssArtikelData();
    article.Artikelnummer = args[i];
    article.Bezeichnung1 = args[i + 1];
    article.PreisVk = decimal.Parse( args[i + 2], CultureInfo.InvariantCulture );
    article.CalculateChecksum();
    sent.Add( article );
}

DataContractSerializer serializer = new DataContractSerializer( typeof( List<ssArtikelData> ) );
MemoryStream stream = new MemoryStream();
serializer.WriteObject( stream, sent );
stream.Position = 0;
List<ssArtikelData> received = (List<ssArtikelData>)serializer.ReadObject( stream );

for( int i = 0; i < received.Count; i++ )
{
    ssArtikelData article = received[i];
    Console.WriteLine( "{0}  {1}  {2}  Checksumme {3}  (gesendet {4})",
        article.Artikelnummer, article.Bezeichnung1, article.PreisVk.ToString( CultureInfo.InvariantCulture ),
        article.Checksumme, sent[i].Checksumme );
}
return 0;
