/* Stand-in for Windows user32.dll: DestroyIcon and SendMessage, for a machine without the Windows window system. */
#include <stdint.h>

/* Icons here are owned by the managed runtime; there is no system icon to free. */
int DestroyIcon(void *icon)
{
    return icon != 0;
}

/* No window of another process can be reached here: the message is not delivered. */
intptr_t SendMessage(void *window, uint32_t message, uintptr_t wParam, intptr_t lParam)
{
    (void)window;
    (void)message;
    (void)wParam;
    (void)lParam;
    return 0;
}

intptr_t SendMessageA(void *window, uint32_t message, uintptr_t wParam, intptr_t lParam) __attribute__((alias("SendMessage")));
intptr_t SendMessageW(void *window, uint32_t message, uintptr_t wParam, intptr_t lParam) __attribute__((alias("SendMessage")));
