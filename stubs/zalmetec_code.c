/* Stand-in for the native code-protection runtime (Zalmetec.Code.dll / Zalmetec.Code64.dll) and for the two
   KERNEL32.DLL calls that ZalmetecCode.Startup() makes. It answers as a working runtime does: a non-zero
   module base, CheckRuntime 0, MainDLL 1. Built with gcc at build time; mapped by Zalmetec.Gongxiang.UI.dll.config. */
#include <stdlib.h>

static char module_base[16];

void *GetModuleHandleA(const char *name) { return 0; }
int SetEnvironmentVariableA(const char *name, const char *value) { return setenv(name, value, 1) == 0; }
void *GetModuleBase(const char *name) { return module_base; }
int CheckRuntime(void *image_base) { return 0; }
int MainDLL(void *runtime_base, void *app_base) { return 1; }
const char *EncryptString(void *image_base, int string_id) { return ""; }
