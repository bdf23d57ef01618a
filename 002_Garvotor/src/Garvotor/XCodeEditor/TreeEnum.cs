/*
 * Base location that a project path is relative to, using the Xcode source tree names.
 */
namespace Garvotor.XCodeEditor
{
	public enum TreeEnum
	{
		ABSOLUTE,
		GROUP,
		BUILT_PRODUCTS_DIR,
		DEVELOPER_DIR,
		SDKROOT,
		SOURCE_ROOT
	};
}
