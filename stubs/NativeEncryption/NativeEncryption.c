/* Stand-in for the vendor's native library NativeEncryption.dll: GetMachineCode only.
   It computes a code from this machine (its machine id and host name); no code is fixed.
   Built with: cc -shared -fPIC -o NativeEncryption.dll NativeEncryption.c */
#include <stdio.h>
#include <string.h>
#include <unistd.h>

static unsigned long long hash_text(unsigned long long hash, const char *text)
{
    /* FNV-1a, 64 bits */
    for (; *text; text++) {
        hash ^= (unsigned char)*text;
        hash *= 1099511628211ULL;
    }
    return hash;
}

void GetMachineCode(char *buffer, int capacity)
{
    char machine_id[128] = "";
    char host[256] = "";
    unsigned long long hash = 14695981039346656037ULL;
    FILE *file = fopen("/etc/machine-id", "r");

    if (file != NULL) {
        if (fgets(machine_id, sizeof machine_id, file) == NULL) {
            machine_id[0] = '\0';
        }
        fclose(file);
    }
    gethostname(host, sizeof host - 1);
    hash = hash_text(hash_text(hash, machine_id), host);
    snprintf(buffer, (size_t)capacity, "%04llX-%04llX-%04llX-%04llX",
             (hash >> 48) & 0xFFFF, (hash >> 32) & 0xFFFF, (hash >> 16) & 0xFFFF, hash & 0xFFFF);
}
