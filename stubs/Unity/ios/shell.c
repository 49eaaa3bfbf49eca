/* Stands in for the iOS app shell's native entries that XcodeBinding reaches with
   DllImport("__Internal"): _getMarket answers what the app shell stand-in (Shell.cs) answers, through
   the function that IosShell.cs hands over when it loads this library. */
static int (*ask_market)(void);

void shell_set(int (*market)(void)) { ask_market = market; }

int _getMarket(void) { return ask_market(); }
