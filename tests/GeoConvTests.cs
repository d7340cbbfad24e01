/*
 * Tests of the GeoConv notations and datums. Each notation must read back its own output within
 * its printed precision, and signs and loose spellings must parse. Datum shifts must match
 * reference values and invert. Engine errors must surface as ConversationException with their
 * text.
 */
using System;
using alleNor.GeoConv;
using alleNor.GeoConv.Datums;
using Xunit;

namespace alleNor.Tests
{
	public class GeoConvTests
	{
		/// <summary>
		/// Every notation gets four positions, one in each combination of north/south and
		/// east/west. Gauß-Krüger gets two positions of its own.
		/// </summary>
		public static TheoryData<Type, double, double> Positions()
		{
			var data = new TheoryData<Type, double, double>();
			foreach (var type in new[] { typeof(GeoCoordinates), typeof(GeoCoordinatesDegMin), typeof(GeoCoordinatesDegMinSec), typeof(UTM), typeof(UTMLatBand), typeof(UTMREF) })
			{
				data.Add(type, 52.516275, 13.377704);
				data.Add(type, -33.8666667, 151.2);
				data.Add(type, 40.4168, -3.7038);
				data.Add(type, -0.5, -0.5);
			}
			data.Add(typeof(GaussKrueger), 52.516275, 13.377704);
			data.Add(typeof(GaussKrueger), 47.5, 7.6);
			return data;
		}

		[Theory]
		[MemberData(nameof(Positions))]
		public void EachNotationReadsItsOwnOutputBack(Type type, double latitude, double longitude)
		{
			// Separate writer and reader instances, so parsing cannot rely on state left over from
			// FromGeoCoordinates.
			var writer = (ICoordinateSystemConverter)Activator.CreateInstance(type);
			writer.FromGeoCoordinates(new GeoCoordinates(latitude, longitude));
			var text = writer.ToString();

			var reader = (ICoordinateSystemConverter)Activator.CreateInstance(type);
			Assert.True(reader.TryParse(text), text);
			var back = reader.ToGeoCoordinates();
			// Within the notation's printed precision: 1 m for the grids, 0.1" for seconds.
			Assert.True(Math.Abs(back.Latitude - latitude) < 2e-5 && Math.Abs(back.Longitude - longitude) < 3e-5,
				$"{text} -> {back.Latitude} {back.Longitude}");
		}

		[Fact]
		public void TheSignBelongsToTheWholeAngle()
		{
			var degMin = new GeoCoordinatesDegMin();
			// South or west makes the whole angle negative, e.g. 33°52'S is -(33 + 52/60) =
			// -33.866667.
			Assert.True(degMin.TryParse("33°52'S 151°12'E"));
			Assert.Equal(-33.866667, degMin.Latitude, 6);
			Assert.Equal(151.2, degMin.Longitude, 6);
			degMin.FromGeoCoordinates(new GeoCoordinates(-52.5, -0.5));
			// -0.5 prints as 000°30.0000'W, with the sign moved into the letter.
			Assert.Equal("52°30.0000'S 000°30.0000'W", degMin.ToString());

			var degMinSec = new GeoCoordinatesDegMinSec();
			Assert.True(degMinSec.TryParse("0°30'0''S 3°42'13.7''W"));
			Assert.Equal(-0.5, degMinSec.Latitude, 9);
			Assert.Equal(-3.703806, degMinSec.Longitude, 6);
			degMinSec.FromGeoCoordinates(new GeoCoordinates(-33.8666667, 151.2));
			Assert.Equal("33°52'00.0''S 151°12'00.0''E", degMinSec.ToString());
		}

		[Fact]
		public void UtmRefAcceptsTheUsualSpellings()
		{
			var utmRef = new UTMREF();
			// Lowercase with no blanks: the text is upper-cased and its ten digits are split 5 +
			// 5.
			Assert.True(utmRef.TryParse("33uuu8993219722"));
			var joined = utmRef.ToGeoCoordinates();
			Assert.Equal("33U UU 89932 19722", utmRef.ToString());
			// Three digits each, a 100 m grid, must land within 1e-3° of the five-digit position.
			Assert.True(utmRef.TryParse("33U UU 899 197"));
			Assert.Equal(joined.Latitude, utmRef.ToGeoCoordinates().Latitude, 1e-3);
			// Four and five digits, or nine joined digits that split 4 + 5, are rejected.
			Assert.False(utmRef.TryParse("33U UU 8993 19722"));
			Assert.False(utmRef.TryParse("33UUU899321972"));
		}

		/// <summary>
		/// Reference values from PROJ (cs2cs) with the same published parameters (+towgs84).
		/// </summary>
		[Theory]
		[InlineData(typeof(ED50), 52.516275, 13.377704, 52.51696509, 13.37881190)]
		[InlineData(typeof(PotsdamDatum), 52.516275, 13.377704, 52.51768196, 13.37944283)]
		[InlineData(typeof(ED50), -33.8666667, 151.2, -33.86666806, 151.19861890)]
		[InlineData(typeof(PotsdamDatum), 40.4168, -3.7038, 40.41681622, -3.70439331)]
		public void DatumShiftsMatchPublishedValues(Type datumType, double latitude, double longitude, double expectedLatitude, double expectedLongitude)
		{
			// The forward shift must match to 1e-5°, and the way back must restore the input to
			// 1e-7°.
			var datum = (IDatumConverter)Activator.CreateInstance(datumType);
			var local = datum.FromWGS84(new GeoCoordinates(latitude, longitude));
			// 1e-5° is about a metre.
			Assert.Equal(expectedLatitude, local.Latitude, 1e-5);
			Assert.Equal(expectedLongitude, local.Longitude, 1e-5);
			var wgs84 = datum.ToWGS84(local);
			Assert.Equal(latitude, wgs84.Latitude, 1e-7);
			Assert.Equal(longitude, wgs84.Longitude, 1e-7);
		}

		[Theory]
		[InlineData(typeof(UTM), "61N 500000 5000000", "Die Zone muss zwischen 1 und 60 liegen.")]
		[InlineData(typeof(UTM), "33N 950000 5000000", null)]
		[InlineData(typeof(UTM), "33, 389918 5819699", null)]
		[InlineData(typeof(UTMLatBand), "33O 389918 5819699", null)]
		[InlineData(typeof(UTMREF), "33U II 12345 12345", "Die UTM-Referenz ist ungültig.")]
		[InlineData(typeof(UTMREF), "75U UU 12345 12345", "Die Zone muss zwischen 1 und 60 liegen.")]
		public void InputTheEngineRejectsShowsItsText(Type type, string input, string message)
		{
			var converter = (ICoordinateSystemConverter)Activator.CreateInstance(type);
			// An easting outside 100000..900000, or a character that is no hemisphere or band, is no UTM at all.
			Assert.Equal(message != null, converter.TryParse(input));
			// Where a message is expected, the text has the right shape, so TryParse succeeds and
			// the engine's error appears on conversion. II is no valid square and 75 is no zone.
			if (message != null)
				Assert.Equal(message, Assert.Throws<ConversationException>(() => converter.ToGeoCoordinates()).Message);
		}

		[Fact]
		public void PositionsOutsideTheUtmBandsAreRejected()
		{
			// 85° lies north of the UTM bands, so writing fails with the latitude message.
			var error = Assert.Throws<ConversationException>(() => new UTM().FromGeoCoordinates(new GeoCoordinates(85, 10)));
			Assert.Equal("Die Breite muss für UTM zwischen -80° und 84° liegen.", error.Message);
		}
	}
}
