/* Stand-in for the WebGL page: the functions that the game imports from "__Internal".
   download saves the text as the file in $PAGE_DOWNLOADS, else ~/Downloads;
   redirect prints the address that the page would go to. */
#include <stdio.h>
#include <stdlib.h>
#include <sys/stat.h>

void redirect(const char *url)
{
    printf("redirect: %s\n", url);
    fflush(stdout);
}

void download(const char *filename, const char *text)
{
    char dir[4096], path[8192];
    const char *setting = getenv("PAGE_DOWNLOADS");
    if (setting != NULL && setting[0] != '\0')
        snprintf(dir, sizeof dir, "%s", setting);
    else
        snprintf(dir, sizeof dir, "%s/Downloads", getenv("HOME") ? getenv("HOME") : ".");
    mkdir(dir, 0755);
    snprintf(path, sizeof path, "%s/%s", dir, filename);
    FILE *file = fopen(path, "w");
    if (file == NULL)
    {
        perror(path);
        return;
    }
    fputs(text, file);
    fclose(file);
    printf("download: %s\n", path);
    fflush(stdout);
}
