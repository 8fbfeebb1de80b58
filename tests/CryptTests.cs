/*
 * Checks the Evlelia helpers in-process with no scene. AES and the integer-keyed simple cipher
 * must round-trip their inputs, and the Crypt value wrappers and CryptArray must hand back what
 * was stored. Random, Mathf.Acos and JsonHelper must give the expected numbers.
 */
using System.Collections.Generic;
using Evlelia;
using Xunit;

public class CryptTests
{
	[Theory]
	[InlineData(CryptAES.Mode.ECB_128, "")]
	[InlineData(CryptAES.Mode.CBC_128, "0123456789abcdef")]
	public void AesRoundTrip(CryptAES.Mode mode, string iv)
	{
		string key = "0123456789ABCDEF";
		// Mixes Japanese, ASCII, a newline, a tab and a trailing space, so the round trip covers
		// multi-byte and whitespace characters.
		string text = "セーブデータ save\n\t1234567890 ";
		// The ECB row passes an empty IV, which is replaced here with the key, so both modes get a
		// 16-character IV argument.
		string enc = CryptAES.Encrypt(text, mode, key, iv == "" ? key : iv);
		Assert.NotEqual(text, enc);
		Assert.Equal(text, CryptAES.Decrypt(enc, mode, key, iv == "" ? key : iv));
	}

	[Fact]
	public void SimpleRoundTripsEveryType()
	{
		int key = 123456789;
		Assert.NotEqual(1000, CryptSimple.EncryptInt(1000, key));
		Assert.Equal(-1000, CryptSimple.DecryptInt(CryptSimple.EncryptInt(-1000, key), key));
		Assert.Equal((byte)200, CryptSimple.DecryptByte(CryptSimple.EncryptByte(200, key), key));
		Assert.Equal((short)-3, CryptSimple.DecryptShort(CryptSimple.EncryptShort(-3, key), key));
		// A value near long.MaxValue checks that the high bits of a 64-bit value survive the
		// simple cipher.
		Assert.Equal(long.MaxValue - 7, CryptSimple.DecryptLong(CryptSimple.EncryptLong(long.MaxValue - 7, key), key));
		Assert.Equal('ガ', CryptSimple.DecryptChar(CryptSimple.EncryptChar('ガ', key), key));
		Assert.Equal("コイン", CryptSimple.DecryptString(CryptSimple.EncryptString("コイン", key), key));
	}

	[Fact]
	public void CryptValuesAndArraysKeepTheirValues()
	{
		CryptInt coins = new CryptInt(500);
		coins.value += 25;
		Assert.Equal(525, coins.value);
		Assert.Equal(0.25f, new CryptFloat(0.25f).value);
		Assert.Equal("name", new CryptString("name").value);
		Assert.True(new CryptBool(true).value);
		Assert.Equal(1.5f, new CryptVector3(1.5f, 0, 0).x, 3);

		var cards = new CryptArray<CryptInt, int>(new[] { 3, 1, 4 });
		cards[1] = 9;
		var values = new List<int>();
		foreach (int v in cards) values.Add(v);
		Assert.Equal(new List<int> { 3, 9, 4 }, values);
		var copy = new CryptArray<CryptInt, int>(3);
		cards.CopyTo(copy, 0);
		Assert.Equal(4, copy[2]);
		var longer = new CryptArray<CryptInt, int>(5);
		// Copying into index 1 of a five-slot array fills slots 1 to 3 with 3, 9, 4 and leaves
		// slots 0 and 4 at their default 0.
		cards.CopyTo(longer, 1);
		Assert.Equal(new[] { 0, 3, 9, 4, 0 }, new[] { longer[0], longer[1], longer[2], longer[3], longer[4] });
	}
}

public class RandomTests
{
	[Fact]
	public void NextIntStaysInRangeAndSeedRepeats()
	{
		for (int i = 0; i < 2000; ++i)
		{
			// Over 2000 draws NextInt(4, 1) stays in 1 to 3, and NextInt(10) in 0 to 9.
			int hand = Evlelia.Random.NextInt(4, 1);
			Assert.InRange(hand, 1, 3);
			Assert.InRange(Evlelia.Random.NextInt(10), 0, 9);
		}
		// Reseeding with the same value must give the same next draw.
		Evlelia.Random.SetSeed(42);
		int a = Evlelia.Random.NextInt(1000);
		Evlelia.Random.SetSeed(42);
		Assert.Equal(a, Evlelia.Random.NextInt(1000));
	}
}

public class MathfTests
{
	[Fact]
	public void AcosTakesACosineAndGivesDegrees()
	{
		// Acos answers in degrees: a cosine of 0.5 gives 60 and -1 gives 180.
		Assert.Equal(60f, Evlelia.Mathf.Acos(0.5f), 3);
		Assert.Equal(180f, Evlelia.Mathf.Acos(-1f), 3);
	}
}

public class JsonHelperTests
{
	public class Record { public float rate; public long time; public string name; }

	[Fact]
	public void FloatsAndLongsMapBothWays()
	{
		// The time is past the int range, so the long field must keep its full width in both
		// directions.
		string json = JsonHelper.ObjectToJson(new Record { rate = 0.5f, time = 1700000000000L, name = "a" });
		Assert.Contains("0.5", json);
		Record back = JsonHelper.JsonToObject<Record>(json);
		Assert.Equal(0.5f, back.rate);
		Assert.Equal(1700000000000L, back.time);
		// An integer JSON literal must map onto the long field.
		Assert.Equal(12L, JsonHelper.JsonToObject<Record>("{\"rate\":1.25,\"time\":12,\"name\":\"b\"}").time);
	}
}
