/* Stand-in for the two user32.dll calls that drag the borderless windows, which Mono's own
   user32 support lacks. The window manager's move loop is a host and is not rebuilt: these
   only let the drag handlers run to their end. Built as libuser32.dll.so, where Mono looks
   for user32.dll beside the assembly that calls it. */

int ReleaseCapture(void)
{
	return 1;
}

int SendMessage(void *hWnd, int Msg, int wParam, int lParam)
{
	return 0;
}
