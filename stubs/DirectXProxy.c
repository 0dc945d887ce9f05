/*
 * Stand-in for the native overlay library DirectXProxy, a renderer that cannot be had here. It
 * draws nothing: it keeps, for each text block, the last data that it was given and whether the
 * block is shown, and prints each call to standard output as it arrives. DirectXProxyStub_Read
 * lets tests read a block back. Built with cc as libDirectXProxy.so by DirectXProxy.targets.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define BLOCKS 256

static struct block
{
    char *text;
    char data[160];
    int shown;
} blocks[BLOCKS];

static struct block *block(int id)
{
    return &blocks[(unsigned)id % BLOCKS];
}

void GPML_Flush(int id)
{
    free(block(id)->text);
    block(id)->text = NULL;
    block(id)->data[0] = '\0';
    printf("GPML_Flush(%d)\n", id);
    fflush(stdout);
}

void GPML_ShowText(int id, int show)
{
    block(id)->shown = show;
    printf("GPML_ShowText(%d, %s)\n", id, show ? "true" : "false");
    fflush(stdout);
}

void GPML_SetTextMultilineData(int id, unsigned short x, unsigned short y, const char *text, int color,
    int background, unsigned char fontSize, int bold, int width, int height, unsigned char font)
{
    const char *row = text;
    size_t length;
    free(block(id)->text);
    block(id)->text = strdup(text);
    snprintf(block(id)->data, sizeof block(id)->data, "x=%u, y=%u, color=0x%08X, background=%d, fontSize=%u, "
        "bold=%d, width=%d, height=%d, font=%u", x, y, (unsigned)color, background, fontSize, bold, width, height, font);
    printf("GPML_SetTextMultilineData(%d, %s)\n", id, block(id)->data);
    do
    {
        length = strcspn(row, "\n");
        printf("  | %.*s\n", (int)length, row);
        row += length + 1;
    } while (row[-1] != '\0');
    fflush(stdout);
}

/* Returns a block's text, and gives its other data as printed and whether it is shown. */
const char *DirectXProxyStub_Read(int id, const char **data, int *shown)
{
    *data = block(id)->data;
    *shown = block(id)->shown;
    return block(id)->text != NULL ? block(id)->text : "";
}
