/* Stand-in for the Windows user32 library (libuser32.so beside the exe): no windows are
   enumerated, no message is delivered, every call answers zero or false. */
#include <stdint.h>

typedef int (*WNDENUMPROC)(void *hWnd, intptr_t lParam);

int EnumWindows(WNDENUMPROC proc, intptr_t lParam) { return 0; }
int IsWindowVisible(void *hWnd) { return 0; }
int GetWindowTextW(void *hWnd, uint16_t *text, int max) { if (max > 0) text[0] = 0; return 0; }
intptr_t SendMessageA(void *hWnd, unsigned msg, uintptr_t wParam, intptr_t lParam) { return 0; }
int SetForegroundWindow(void *hWnd) { return 0; }
