/*
 * Three scene request actions; @static escapes the reserved C# keyword.
 */
namespace Zenvatix.SimplSharp.PhilipsHue.Api.Requests
{
	public enum SceneRequestAction
	{
		active,
        dynamic_palette,
        @static
	}
}
