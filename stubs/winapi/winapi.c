/*
 * Stand-in for the Windows API functions that Clitch and the Updater reach under Mono
 * (kernel32 AttachConsole, user32 SendMessage). Mapped by <dllmap os="!windows"> in each
 * program's App.config; each function does nothing and returns a neutral value.
 */
int AttachConsole(int process_id)
{
    return 0;
}

int SendMessage(void *window, unsigned int message, int w_param, int l_param)
{
    return 0;
}
