/*
 * Lists in-app products: None and FullVersion.
 */
namespace Store
{
	public enum InAppProduct
	{
		None,
		FullVersion, 
    }
}
