/*
 * Popup exposing an IEnumerator for waiting on its content, usable as a Unity coroutine.
 */
using System.Collections;
public interface ILoadContentPopup
{
	IEnumerator WaitforContent();
}
