/*
 * Draws integers from one shared System.Random that SetSeed replaces; two-argument NextInt takes
 * max before min, reversed from System.Random.Next.
 */
using S32			= System.Int32;

namespace Evlelia
{
/* 乱数 */

public static class Random
{
	private static		System.Random	f_random		= new System.Random();

	/* [0, max) */
	public static		S32				NextInt			( S32 max )
	{
		return f_random.Next( max );
	}

	/* [min, max) */
	public static		S32				NextInt			( S32 max, S32 min )
	{
		return f_random.Next( min, max );
	}

	public static		void			SetSeed			( S32 seed )
	{
		f_random	= new System.Random( seed );
	}
};

}
