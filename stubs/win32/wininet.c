/* Stand-in for Windows wininet.dll: InternetGetConnectedState, from the machine's network interfaces. */
#include <ifaddrs.h>
#include <net/if.h>
#include <stdint.h>
#include <sys/socket.h>

#define INTERNET_CONNECTION_LAN 0x02
#define INTERNET_CONNECTION_CONFIGURED 0x40

/* Connected when a network interface other than loopback is up and has an address. */
int InternetGetConnectedState(uint32_t *flags, uint32_t reserved)
{
    struct ifaddrs *interfaces, *i;
    int connected = 0;
    (void)reserved;
    if (getifaddrs(&interfaces) == 0)
    {
        for (i = interfaces; i != 0; i = i->ifa_next)
            if ((i->ifa_flags & IFF_UP) && !(i->ifa_flags & IFF_LOOPBACK) && i->ifa_addr != 0
                && (i->ifa_addr->sa_family == AF_INET || i->ifa_addr->sa_family == AF_INET6))
                connected = 1;
        freeifaddrs(interfaces);
    }
    if (flags != 0)
        *flags = connected ? INTERNET_CONNECTION_LAN | INTERNET_CONNECTION_CONFIGURED : 0;
    return connected;
}
