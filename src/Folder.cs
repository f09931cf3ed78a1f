/*
 * Holds the settings kept on a tree node: image format, start address, width and height; the
 * second constructor sets only the format.
 */
using JaltaNex;

namespace GTOMP
{
    /// <summary>
    /// ツリーノードのTag（フォルダ・ファイルの設定）
    /// </summary>
    internal class Folder
    {
        public GTModule.imageFormat imageFormat;
        public int startAddress = -1;   //-1: 未設定
        public int width;
        public int height;

        public Folder()
        {
        }

        public Folder(GTModule.imageFormat format)
        {
            imageFormat = format;
        }
    }
}
