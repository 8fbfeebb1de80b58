using UnityEngine;

using Boolean		= System.Boolean;
using S8			= System.SByte;
using U8			= System.Byte;
using S16			= System.Int16;
using U16			= System.UInt16;
using S32			= System.Int32;
using U32			= System.UInt32;
using S64			= System.Int64;
using U64			= System.UInt64;
using F32			= System.Single;
using F64			= System.Double;
using C8			= System.Char;
using String		= System.String;
using Object		= System.Object;
using Stack			= System.Collections.Stack;
using Queue			= System.Collections.Queue;
using Enumerator	= System.Collections.IEnumerator;
using System;
using System.Collections.Generic;

namespace Evlelia
{
/* AES */

public class CryptAES
{
	/// <summary>
	/// Each mode sets the key size and the block size to the same number of bits. The 256 modes
	/// therefore use a 256-bit block, which is Rijndael rather than standard AES, so their output
	/// only decrypts with a Rijndael implementation configured the same way.
	/// </summary>
	public enum Mode
	{
		ECB_128		,
		ECB_256		,
		CBC_128		,
		CBC_256		,
	}

	/// <summary>
	/// Returns the Base64 text of the ciphertext only; no IV is prepended, so Decrypt must get the
	/// same mode, key and IV strings. With PKCS7 the ciphertext is the plaintext rounded up to the
	/// next whole block: a 5-byte UTF-8 string gives 16 bytes (24 Base64 characters) in the 128
	/// modes and 32 bytes (44 characters) in the 256 modes. An empty string still yields one full
	/// block of padding.
	/// </summary>
	public static String Encrypt( String baseString, CryptAES.Mode mode, String key, String iv )
	{
		using System.Security.Cryptography.RijndaelManaged	rijndael	= new System.Security.Cryptography.RijndaelManaged();

		// A value outside the four modes matches no case and leaves the provider's default
		// settings in place.
		switch( mode )
		{
		case CryptAES.Mode.ECB_128:
			rijndael.KeySize		= 128;
			rijndael.BlockSize		= 128;
			rijndael.Mode			= System.Security.Cryptography.CipherMode.ECB;
			break;
		case CryptAES.Mode.ECB_256:
			rijndael.KeySize		= 256;
			rijndael.BlockSize		= 256;
			rijndael.Mode			= System.Security.Cryptography.CipherMode.ECB;
			break;
		case CryptAES.Mode.CBC_128:
			rijndael.KeySize		= 128;
			rijndael.BlockSize		= 128;
			rijndael.Mode			= System.Security.Cryptography.CipherMode.CBC;
			break;
		case CryptAES.Mode.CBC_256:
			rijndael.KeySize		= 256;
			rijndael.BlockSize		= 256;
			rijndael.Mode			= System.Security.Cryptography.CipherMode.CBC;
			break;
		}

		rijndael.Padding		= System.Security.Cryptography.PaddingMode.PKCS7;
		
		Byte[]	encrypted;
		Byte[]	plain;
		
		Byte[]							byteKey				= new Byte[ 0 ];
		Byte[]							byteIV				= new Byte[ 0 ];
		// Key and IV are used as raw UTF-8 bytes with no hashing, so their byte length, not their
		// character count, has to suit the key and block size; one non-ASCII character adds two or
		// more bytes.
		byteKey			= System.Text.Encoding.UTF8.GetBytes( key );
		
		byteIV			= System.Text.Encoding.UTF8.GetBytes( iv );
		
		using System.Security.Cryptography.ICryptoTransform	encryptor			= rijndael.CreateEncryptor( byteKey, byteIV );
		using System.IO.MemoryStream							mStream				= new System.IO.MemoryStream();
		using System.Security.Cryptography.CryptoStream		ctStream			= new System.Security.Cryptography.CryptoStream( mStream, encryptor, System.Security.Cryptography.CryptoStreamMode.Write );
		
		plain			= System.Text.Encoding.UTF8.GetBytes( baseString );
		ctStream.Write( plain, 0, plain.Length );
		// FlushFinalBlock writes the last padded block into mStream; reading the stream before
		// this call would miss that block.
		ctStream.FlushFinalBlock();
		
		encrypted		= mStream.ToArray();
		
		return System.Convert.ToBase64String( encrypted );
	}
	
	/// <summary>
	/// Reverses Encrypt when given the identical mode, key and IV. The text must be valid Base64
	/// and the last block must carry valid PKCS7 padding, otherwise the conversion or the read
	/// throws.
	/// </summary>
	public static String Decrypt( String encryptString, CryptAES.Mode mode, String key, String iv )
	{
		using System.Security.Cryptography.RijndaelManaged	rijndael	= new System.Security.Cryptography.RijndaelManaged();

		switch( mode )
		{
		case CryptAES.Mode.ECB_128:
			rijndael.KeySize		= 128;
			rijndael.BlockSize		= 128;
			rijndael.Mode			= System.Security.Cryptography.CipherMode.ECB;
			break;
		case CryptAES.Mode.ECB_256:
			rijndael.KeySize		= 256;
			rijndael.BlockSize		= 256;
			rijndael.Mode			= System.Security.Cryptography.CipherMode.ECB;
			break;
		case CryptAES.Mode.CBC_128:
			rijndael.KeySize		= 128;
			rijndael.BlockSize		= 128;
			rijndael.Mode			= System.Security.Cryptography.CipherMode.CBC;
			break;
		case CryptAES.Mode.CBC_256:
			rijndael.KeySize		= 256;
			rijndael.BlockSize		= 256;
			rijndael.Mode			= System.Security.Cryptography.CipherMode.CBC;
			break;
		}

		rijndael.Padding		= System.Security.Cryptography.PaddingMode.PKCS7;
		
		Byte[]					byteKey				= new Byte[ 0 ];
		Byte[]					byteIV				= new Byte[ 0 ];
		byteKey			= System.Text.Encoding.UTF8.GetBytes( key );
		
		byteIV			= System.Text.Encoding.UTF8.GetBytes( iv );
		
		using System.Security.Cryptography.ICryptoTransform	decryptor			= rijndael.CreateDecryptor( byteKey, byteIV );
		
		Byte[]		DecByteString	= System.Convert.FromBase64String( encryptString );
		// The buffer is sized to the ciphertext, which is never shorter than the plaintext once
		// padding is stripped, so one read holds it all and the unused tail stays zero.
		Byte[]		DecptBuffer		= new Byte[ DecByteString.Length ];
		
		using System.IO.MemoryStream						MemoryStream	= new System.IO.MemoryStream( DecByteString );
		using System.Security.Cryptography.CryptoStream	CryptoStream	= new System.Security.Cryptography.CryptoStream( MemoryStream, decryptor, System.Security.Cryptography.CryptoStreamMode.Read );
		
		// With throwOnEndOfStream false, the call returns at the end of the stream even when fewer
		// bytes than the buffer size arrived, which happens whenever padding was removed. The
		// returned count is not kept; the zero tail is filtered out below instead.
		CryptoStream.ReadAtLeast( DecptBuffer, DecptBuffer.Length, false );
		
		String						DecString	= System.Text.Encoding.UTF8.GetString( DecptBuffer );
		System.Text.StringBuilder	Builder		= new System.Text.StringBuilder( DecString.Length );
		
		// Dropping every '\0' removes the zero tail left in the buffer, e.g. 11 zeros after 5
		// plaintext bytes in a 16-byte buffer. Any NUL characters that were part of the original
		// plaintext are dropped too.
		foreach( Char i in DecString )
		{
			if( i != '\0' )
			{
				Builder.Append( i );
			}
		}

		return Builder.ToString();
	}

}

/* CryptSimple */

public class CryptSimple
{
	public const S32	DEFAULT_SHIFT_NUM	= 5;

	/// <summary>
	/// Rotates the low typeSize*8 bits right by numShifts, then XORs them with the same number of
	/// low key bits; bits above that width are cleared. Example for a byte with 5 shifts and key
	/// 0x0F: 0x01 rotates to 0x08, and the XOR gives 0x07.
	/// </summary>
	private static U64	Encrypt( U64 value, U64 key, S32 typeSize, S32 numShifts = DEFAULT_SHIFT_NUM )
	{
		S32		numBits			= typeSize * 8;

		// Counts larger than the width wrap modulo the width, so 13 on a byte becomes 5; a count
		// equal to the width rotates by zero.
		if( numShifts > numBits ) { numShifts %= numBits; }

		// Gives numBits ones, e.g. 0xFF for a byte and all 64 bits for a long. This keeps the
		// sign-extended upper bits of a negative input or key out of the result.
		U64		mask			= U64.MaxValue >> ( 64 - numBits );
		U64		val				= value & mask;
		U64		keyVal			= key & mask;
		
		val			= ( val >> numShifts ) | ( val << ( numBits - numShifts ) );
		val			&= mask;
		val			^= keyVal;

		return val;
	}
	
	/// <summary>
	/// Undoes Encrypt by running the steps in reverse order: XOR with the masked key first, then
	/// rotate left by the same count. Continuing the byte example, 0x07 XOR 0x0F is 0x08, rotating
	/// left by 5 gives 0x101, and the mask cuts that back to 0x01.
	/// </summary>
	private static U64	Decrypt( U64 value, U64 key, S32 typeSize, S32 numShifts = DEFAULT_SHIFT_NUM )
	{
		S32		numBits			= typeSize * 8;
		
		if( numShifts > numBits ) { numShifts %= numBits; }

		U64		mask			= U64.MaxValue >> ( 64 - numBits );
		U64		val				= value & mask;
		U64		keyVal			= key & mask;
		
		val			^= keyVal;
		val			= ( val << numShifts ) | ( val >> ( numBits - numShifts ) );
		val			&= mask;

		return val;
	}

	/// <summary>
	/// Counts above 8 are first reduced modulo 16, and Encrypt reduces any result still above 8
	/// modulo 8. Because 16 is a multiple of 8, this reaches the same rotation as DecryptByte; for
	/// example, 12 becomes 4 on both paths.
	/// </summary>
	public static Byte	EncryptByte    ( Byte   value, S32 key, S32 numShifts = DEFAULT_SHIFT_NUM )
	{
		if( numShifts > 8 ) { numShifts %= 16; }
		return ( Byte   )Encrypt( value, ( U64 )key, 1, numShifts );
	}
	public static Byte	DecryptByte    ( Byte   value, S32 key, S32 numShifts = DEFAULT_SHIFT_NUM )
	{
		return ( Byte   )Decrypt( value, ( U64 )key, 1, numShifts );
	}
	/// <summary>
	/// The S16 is sign-extended on the way to U64 and truncated by the cast back, so a negative
	/// value round-trips through the 16-bit rotation unchanged.
	/// </summary>
	public static S16	EncryptShort   ( S16	value, S32 key, S32 numShifts = DEFAULT_SHIFT_NUM )
	{
		return ( S16	)Encrypt( ( U64 )value, ( U64 )key, 2, numShifts );
	}
	public static S16	DecryptShort   ( S16	value, S32 key, S32 numShifts = DEFAULT_SHIFT_NUM )
	{
		return ( S16	)Decrypt( ( U64 )value, ( U64 )key, 2, numShifts );
	}
	public static S32	EncryptInt     ( S32	value, S32 key, S32 numShifts = DEFAULT_SHIFT_NUM )
	{
		return ( S32	)Encrypt( ( U64 )value, ( U64 )key, 4, numShifts );
	}
	public static S32	DecryptInt     ( S32	value, S32 key, S32 numShifts = DEFAULT_SHIFT_NUM )
	{
		return ( S32	)Decrypt( ( U64 )value, ( U64 )key, 4, numShifts );
	}
	public static S64	EncryptLong    ( S64	value, S32 key, S32 numShifts = DEFAULT_SHIFT_NUM )
	{
		return ( S64	)Encrypt( ( U64 )value, ( U64 )key, 8, numShifts );
	}
	public static S64	DecryptLong    ( S64	value, S32 key, S32 numShifts = DEFAULT_SHIFT_NUM )
	{
		return ( S64	)Decrypt( ( U64 )value, ( U64 )key, 8, numShifts );
	}
	public static C8	EncryptChar    ( C8	value, S32 key, S32 numShifts = DEFAULT_SHIFT_NUM )
	{
		return ( C8		)Encrypt( ( U64 )value, ( U64 )key, 2, numShifts );
	}
	public static C8	DecryptChar    ( C8	value, S32 key, S32 numShifts = DEFAULT_SHIFT_NUM )
	{
		return ( C8		)Decrypt( ( U64 )value, ( U64 )key, 2, numShifts );
	}
	/// <summary>
	/// Encodes each UTF-16 code unit on its own, using the same transform as EncryptChar: rotate
	/// right within 16 bits, then XOR with the key's low 16 bits. The output has the same length
	/// and may hold any code unit, including '\0' or unpaired surrogates. A null input returns
	/// null.
	/// </summary>
	public static String	EncryptString  ( String value, S32 key, S32 numShifts = DEFAULT_SHIFT_NUM )
	{
		if( null == value ) { return null; }
		if( numShifts > 16 ) { numShifts %= 16; }

		S32		length	= value.Length;
		C8[]	str		= new C8[ length ];
		// key & -1 is the key itself; the C8 cast below keeps only its low 16 bits.
		S32		allBits	= -1;

		S32		mask	= key & allBits;

		for( S32 i = 0; i < length; ++i )
		{
			str[ i ]	= value[ i ];						// Copy value.

			// The shifts work on the char promoted to int, so the left shift can set bits above
			// 16, and the C8 cast discards them. For 'A' (0x0041) with 5 shifts, 0x0002 | 0x20800
			// becomes 0x0802.
			str[ i ]	= ( C8 )( ( str[ i ] >> numShifts ) | ( str[ i ] << ( 16 - numShifts ) ) );	// Bit-Rotate.
			str[ i ]	^= ( C8 )( mask );					// XOR
		}

		return new String( str );
	}
	/// <summary>
	/// XORs before rotating left, the inverse of EncryptString's order, so the same key and shift
	/// count restore each code unit.
	/// </summary>
	public static String	DecryptString  ( String value, S32 key, S32 numShifts = DEFAULT_SHIFT_NUM )
	{
		if( null == value ) { return null; }
		if( numShifts > 16 ) { numShifts %= 16; }

		S32		length	= value.Length;
		C8[]	str		= new C8[ length ];
		S32		allBits	= -1;

		S32		mask	= key & allBits;

		for( S32 i = 0; i < length; ++i )
		{
			str[ i ]	= value[ i ];						// Copy value.

			str[ i ]	^= ( C8 )( mask );					// XOR
			str[ i ]	= ( C8 )( ( str[ i ] << numShifts ) | ( str[ i ] >> ( 16 - numShifts ) ) );	// Bit-Rotate.
		}

		return new String( str );
	}

}

/* CryptType */

public struct CryptByte : ICryptType< Byte >
{
	private				Byte	f_value;
	
	private				S32		f_key;

	/// <summary>
	/// Each instance draws its own key from Evlelia.Random.NextInt, so the stored bits depend on
	/// that key as well as on the value.
	/// </summary>
	public				CryptByte				( Byte value = 0 )
	{
		f_key			= Evlelia.Random.NextInt( S32.MaxValue );
		f_value			= CryptSimple.EncryptByte( value, f_key );
	}
	
	/// <summary>
	/// Only the constructor assigns the key, so every later read and write uses the key the
	/// instance was built with.
	/// </summary>
	public				Byte		value		{ get { return CryptSimple.DecryptByte( f_value, f_key ); } set { f_value = CryptSimple.EncryptByte( value, f_key ); } }
	
};

public struct CryptShort : ICryptType< S16 >
{
	private				S16		f_value;
	
	private				S32		f_key;

	public				CryptShort				( S16 value = 0 )
	{
		f_key			= Evlelia.Random.NextInt( S32.MaxValue );
		f_value			= CryptSimple.EncryptShort( value, f_key );
	}
	
	public				S16			value		{ get { return CryptSimple.DecryptShort( f_value, f_key ); } set { f_value = CryptSimple.EncryptShort( value, f_key ); } }
	
};

public struct CryptInt : ICryptType< S32 >
{
	private				S32		f_value;
	
	private				S32		f_key;

	public				CryptInt				( S32 value = 0 )
	{
		f_key			= Evlelia.Random.NextInt( S32.MaxValue );
		f_value			= CryptSimple.EncryptInt( value, f_key );
	}
	
	public				S32			value		{ get { return CryptSimple.DecryptInt( f_value, f_key ); } set { f_value = CryptSimple.EncryptInt( value, f_key ); } }
	
};

public struct CryptLong : ICryptType< S64 >
{
	private				S64		f_value;
	
	private				S32		f_key;

	public				CryptLong				( S64 value = 0 )
	{
		f_key			= Evlelia.Random.NextInt( S32.MaxValue );
		f_value			= CryptSimple.EncryptLong( value, f_key );
	}
	
	public				S64			value		{ get { return CryptSimple.DecryptLong( f_value, f_key ); } set { f_value = CryptSimple.EncryptLong( value, f_key ); } }
	
};

public struct CryptFloat : ICryptType< F32 >
{
	private				S32		f_value;
	
	private				S32		f_key;

	/// <summary>
	/// Values are kept as fixed-point integers with three decimals. The product with RATE is
	/// truncated toward zero, so 1.2345f becomes 1234 and reads back as 1.234, and magnitudes above
	/// about 2147483.647 do not fit the S32.
	/// </summary>
	private const		F32		RATE	= 1000.0f;

	public				CryptFloat				( F32 value = 0.0f )
	{
		f_key			= Evlelia.Random.NextInt( S32.MaxValue );
		f_value			= CryptSimple.EncryptInt( ( S32 )( value * RATE ), f_key );
	}
	
	public				F32			value		{ get { return CryptSimple.DecryptInt( f_value, f_key ) / RATE; } set { f_value = CryptSimple.EncryptInt( ( S32 )( value * RATE ), f_key ); } }
	
};

public struct CryptDouble : ICryptType< F64 >
{
	private				S64		f_value;
	
	private				S32		f_key;

	/// <summary>
	/// Uses the same three-decimal fixed point as CryptFloat, but stored in an S64: the range is
	/// far wider while the step stays 0.001. For example, -0.0019 becomes -1 and reads back as
	/// -0.001.
	/// </summary>
	private const		F64		RATE	= 1000.0;

	public				CryptDouble				( F64 value = 0.0f )
	{
		f_key			= Evlelia.Random.NextInt( S32.MaxValue );
		f_value			= CryptSimple.EncryptLong( ( S64 )( value * RATE ), f_key );
	}
	
	public				F64			value		{ get { return CryptSimple.DecryptLong( f_value, f_key ) / RATE; } set { f_value = CryptSimple.EncryptLong( ( S64 )( value * RATE ), f_key ); } }
	
};

public struct CryptBool : ICryptType< Boolean >
{
	private				Byte	f_value;
	
	private				S32		f_key;
	
	public				CryptBool				( Boolean value = false )
	{
		f_key			= Evlelia.Random.NextInt( S32.MaxValue );
		f_value			= CryptSimple.EncryptByte( value ? ( Byte )( 1 ) : ( Byte )( 0 ), f_key );
	}
	
	/// <summary>
	/// Stored as 1 or 0; any nonzero decoded byte reads as true.
	/// </summary>
	public				Boolean		value		{ get { return ( 0 != CryptSimple.DecryptByte( f_value, f_key ) ) ? true : false; } set { f_value = CryptSimple.EncryptByte( value ? ( Byte )( 1 ) : ( Byte )( 0 ), f_key ); } }
	
};

public struct CryptChar : ICryptType< C8 >
{
	private				C8		f_value;
	
	private				S32		f_key;

	public				CryptChar				( C8 value = (C8)0 )
	{
		f_key			= Evlelia.Random.NextInt( S32.MaxValue );
		f_value			= CryptSimple.EncryptChar( value, f_key );
	}
	
	public				C8			value		{ get { return CryptSimple.DecryptChar( f_value, f_key ); } set { f_value = CryptSimple.EncryptChar( value, f_key ); } }
	
};

public struct CryptString : ICryptType< String >
{
	private				String		f_value;
	
	private				S32			f_key;

	public				CryptString				( String value = null )
	{
		f_key			= Evlelia.Random.NextInt( S32.MaxValue );
		f_value			= CryptSimple.EncryptString ( value, f_key );
	}
	
	/// <summary>
	/// Each read builds a new decoded string and each write a new encoded one; null passes through
	/// as null.
	/// </summary>
	public				String		value		{ get { return CryptSimple.DecryptString( f_value, f_key ); } set { f_value = CryptSimple.EncryptString( value, f_key ); } }
	
};

/* Vector3 */

public struct CryptVector3
{
	private const		F32		RATE	= 1000.0f;

	private				S32		f_x;
	private				S32		f_y;
	private				S32		f_z;
	
	/// <summary>
	/// One key encodes all three components.
	/// </summary>
	private				S32		f_key;

	public				CryptVector3			( F32 x = 0.0f, F32 y = 0.0f, F32 z = 0.0f )
	{
		f_key			= Evlelia.Random.NextInt( S32.MaxValue );

		f_x				= CryptSimple.EncryptInt( ( S32 )( x * RATE ), f_key );
		f_y				= CryptSimple.EncryptInt( ( S32 )( y * RATE ), f_key );
		f_z				= CryptSimple.EncryptInt( ( S32 )( z * RATE ), f_key );
	}

	/// <summary>
	/// Setting value re-encodes all three components. The x, y and z properties each decode or
	/// encode one component, with the same three-decimal truncation as CryptFloat.
	/// </summary>
	public				UnityEngine.Vector3		value		{ get { return new UnityEngine.Vector3( CryptSimple.DecryptInt( f_x, f_key ) / RATE, CryptSimple.DecryptInt( f_y, f_key ) / RATE, CryptSimple.DecryptInt( f_z, f_key ) / RATE ); } set { f_x = CryptSimple.EncryptInt( ( S32 )( value.x * RATE ), f_key ); f_y = CryptSimple.EncryptInt( ( S32 )( value.y * RATE ), f_key ); f_z = CryptSimple.EncryptInt( ( S32 )( value.z * RATE ), f_key ); } }
	public				F32						x			{ get { return CryptSimple.DecryptInt( f_x, f_key ) / RATE; } set { f_x = CryptSimple.EncryptInt( ( S32 )( value * RATE ), f_key ); } }
	public				F32						y			{ get { return CryptSimple.DecryptInt( f_y, f_key ) / RATE; } set { f_y = CryptSimple.EncryptInt( ( S32 )( value * RATE ), f_key ); } }
	public				F32						z			{ get { return CryptSimple.DecryptInt( f_z, f_key ) / RATE; } set { f_z = CryptSimple.EncryptInt( ( S32 )( value * RATE ), f_key ); } }
	
};

/* CryptArray */

public class CryptArray< CryptType, ValueType > where CryptType : ICryptType< ValueType >, new()
{
	/// <summary>
	/// Each element carries its own key. The field stays null only when the values constructor
	/// receives null, and then Length, the indexers and enumeration cannot be used on that
	/// instance.
	/// </summary>
	private CryptType[]	f_cryptValues	= null;
	
	/// <summary>
	/// Each slot is created with new CryptType() and then given default(ValueType) through its
	/// value setter, so every slot holds an encoded default.
	/// </summary>
	public				CryptArray			( S32 num )
	{
		f_cryptValues	= new CryptType[ num ];

		for( int i = 0; i < num; ++i )
		{
			f_cryptValues[ i ]			= new CryptType();
			f_cryptValues[ i ].value	= default( ValueType );
		}
	}

	public				CryptArray			( ValueType[] values )
	{
		if( null == values ) { return; }

		int		num	= values.Length;
		f_cryptValues	= new CryptType[ num ];
		
		for( int i = 0; i < num; ++i )
		{
			f_cryptValues[ i ]			= new CryptType();
			f_cryptValues[ i ].value	= values[ i ];
		}
	}

	/// <summary>
	/// Array elements are variables, so setting value on one updates the stored element in place
	/// even when CryptType is a struct.
	/// </summary>
	public				ValueType	this[ int i ]						{ get { return f_cryptValues[ i ].value; } set { f_cryptValues[ i ].value = value; } }

	public				ValueType	this[ uint i ]						{ get { return f_cryptValues[ i ].value; } set { f_cryptValues[ i ].value = value; } }

	/// <summary>
	/// Lets foreach yield decoded values; each element is decoded only when its step is reached.
	/// </summary>
	public				IEnumerator< ValueType >	GetEnumerator		()
	{
		for( int i = 0; i < Length; ++i )
		{
			yield return f_cryptValues[ i ].value;
		}
	}

	public				int			Length								{ get { return f_cryptValues.Length; } }

	/// <summary>
	/// Copies this array's elements, from its first one on, into array starting at position index,
	/// and stops at whichever array ends first. Example: Length 3 into a 4-element array at index 2
	/// gives num = min(4, 5) = 4, so elements 0 and 1 land at 2 and 3. Each value is decoded and
	/// re-encoded with the target slot's key.
	/// </summary>
	public				void		CopyTo								( CryptArray< CryptType, ValueType > array, int index )
	{
		int		j	= 0;
		
		for( int num = System.Math.Min( array.Length, index + Length ), i = index; i < num; ++i )
		{
			array[ i ]	= f_cryptValues[ j ].value;
			j += 1;
		}
	}
};

}
