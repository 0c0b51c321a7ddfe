/*
 * Two actions a smart-scene request can carry: activate or deactivate.
 */
namespace Zenvatix.SimplSharp.PhilipsHue.Api.Requests
{
	public enum SmartSceneRequestAction
	{
		activate,
        deactivate
    }
}
