/* user32.c -- STAND-IN for the one function of the Windows library user32.dll the program calls:
 * HideCaret (headerLine, read-only preview lines).  Mono has no user32.dll; src/App.config maps it
 * here (dllmap).  Mono draws its own caret, so this only answers "done".  Built by stubs/Makefile
 * into stubs/bin/libuser32.so, which the build copies next to TorbeRa.exe. */
int HideCaret(void *hWnd)
{
	return 1;
}
