/*
 * Languages a configuration value can name, such as DE_DE.
 */
namespace alleNor.CommonBL.Constants
{
	public enum Language
	{
		EN_US,
		DE_DE
	}
}
