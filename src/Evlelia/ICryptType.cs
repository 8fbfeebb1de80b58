/*
 * Declares a single readable and writable value of type T.
 */
namespace Evlelia
{
/* 暗号化された値の型 */

public interface ICryptType< T >
{
	T		value		{ get; set; }
};

}
