/*
 * Wraps file system and shell queries. It covers creating a folder, mapping a path onto the
 * current folder, and pattern searches that merge several patterns into one list of unique full
 * paths. Shell details follow a static chain: GetShellFileInfo asks the private ShellGetFileInfo
 * wrapper to fill a native SHFILEINFO through SHGetFileInfo. It then copies that into a
 * ShellFileInfo struct, which clones the icon and frees the native handle. IconSize either picks
 * the icon flag or skips the icon. The methods share no state between calls.
 */
namespace Zendedex.Utilities
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Collections.Specialized;
    using System.Drawing;
    using System.Runtime.InteropServices;

    /// <summary>
    /// 文件操作工具类。
    /// </summary>
    public sealed class FileHelper
    {
        #region 静态方法

        /// <summary>
        /// 确保路径对应的文件夹存在。
        /// </summary>
        /// <param name="path">文件路径。</param>
        /// <returns>如果文件夹已存在，则为真；否则便创建文件夹。</returns>
        public static bool EnsureDirectoryExists(string path)
        {
            // For a bare root such as C:\ the folder part is null, and creating it throws. A bare
            // file name has an empty folder part: the current folder, which exists.
            string dir = Path.GetDirectoryName(path);
            // Returns false only after creating a missing folder, so 'logs\a.txt' with no logs
            // folder creates logs and returns false; an existing folder returns true.
            if (dir != string.Empty && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 绝对路径/虚拟路径转换为绝对路径。
        /// </summary>
        /// <param name="relativePath">绝对路径/虚拟路径。</param>
        /// <returns>返回物理路径。</returns>
        public static string MapPath(string relativePath)
        {
            // Path.Combine returns its second argument alone when that argument is rooted, so a
            // leading backslash is dropped first: '\data\a.txt' becomes 'data\a.txt' and maps
            // under Environment.CurrentDirectory. Only one leading backslash is removed, an
            // absolute path such as 'C:\x' passes through Combine unchanged, and a null path
            // throws here.
            if (relativePath.IndexOf('\\') == 0)
            {
                relativePath = relativePath.Substring(1);
            }
            return Path.Combine(Environment.CurrentDirectory, relativePath);
        }

        /// <summary>
        /// 按指定大小获取一个文件的外壳对象。
        /// </summary>
        public static FileHelper.ShellFileInfo GetShellFileInfo(string fileName, FileHelper.IconSize size)
        {
            // The native icon handle in rawInfo is destroyed by the ShellFileInfo constructor, so
            // only the returned struct's Icon should be used afterwards.
            SHFILEINFO rawInfo = ShellGetFileInfo.GetFileInfo(fileName, size);
            return new FileHelper.ShellFileInfo(rawInfo);
        }

        /// <summary>
        /// 检索指定路径，模式的所有子目录的全名。
        /// </summary>
        /// <param name="path">搜索的初始目录。</param>
        /// <param name="searchOption">限定是否要搜索所有的子目录。</param>
        /// <param name="searchPatterns">搜索的文件名模式。</param>
        /// <returns>子目录的全名（包含路径）。</returns>
        public static StringCollection GetDirectories(string path, SearchOption searchOption, params string[] searchPatterns)
        {
            StringCollection rs = new StringCollection();
            List<string> list = new List<string>(searchPatterns);
            // No pattern at all, or an exact, case-sensitive '*' or '*.*' anywhere in the list,
            // means one unfiltered search and the other patterns are ignored. A null array throws
            // from the List constructor.
            if (list.Count == 0 || list.Contains("*.*") || list.Contains("*"))
                rs.AddRange(Directory.GetDirectories(path, "*", searchOption));
            else
            {
                foreach (string p in list)
                {
                    // The first pattern with results is added in bulk, and later patterns add only
                    // paths not already present. With patterns 'a*' and '*b', a folder named 'ab'
                    // is listed once, in the position of its first match.
                    if (rs.Count == 0)
                        rs.AddRange(Directory.GetDirectories(path, p, searchOption));
                    else
                        foreach (string file in Directory.GetDirectories(path, p, searchOption))
                            if (!rs.Contains(file))
                                rs.Add(file);
                }
            }
            return rs;
        }

        /// <summary>
        /// 检索指定路径，类型的所有文件的全名。
        /// </summary>
        /// <param name="path">搜索的初始目录。</param>
        /// <param name="searchOption">限定是否要搜索所有的子目录。</param>
        /// <param name="searchPatterns">搜索的文件名模式。</param>
        /// <returns>文件的全名（包含路径）。</returns>
        public static StringCollection GetFiles(string path, SearchOption searchOption, params string[] searchPatterns)
        {
            StringCollection rs = new StringCollection();
            List<string> list = new List<string>(searchPatterns);
            // Same rules as GetDirectories: no pattern, '*' or '*.*' gives a single search with
            // '*'.
            if (list.Count == 0 || list.Contains("*.*") || list.Contains("*"))
                rs.AddRange(Directory.GetFiles(path, "*", searchOption));
            else
            {
                // Results keep pattern order, then the order Directory.GetFiles returns, with
                // later duplicates dropped.
                foreach (string p in list)
                {
                    if (rs.Count == 0)
                        rs.AddRange(Directory.GetFiles(path, p, searchOption));
                    else
                        foreach (string file in Directory.GetFiles(path, p, searchOption))
                            if (!rs.Contains(file))
                                rs.Add(file);
                }
            }
            return rs;
        }

        /// <summary>
        /// 检索指定路径所有文件的全名。
        /// </summary>
        /// <param name="path">搜索的初始目录。</param>
        /// <returns>文件的全名（包含路径）。</returns>
        public static StringCollection GetFiles(string path)
        {
            StringCollection rs = new StringCollection();
            // Lists only files directly in path, not in its subfolders, with no pattern filter.
            rs.AddRange(Directory.GetFiles(path));
            return rs;
        }

        #endregion

        /// <summary>
        /// 按指定大小获取一个文件对应的外壳图标。
        /// </summary>
        [Serializable]
        public struct ShellFileInfo
        {
            /// <summary>
            /// Set once in the constructor and exposed read-only. Copying the struct copies the
            /// Icon reference, so copies share one Icon object.
            /// </summary>
            string _displayName;
            string _typeName;
            Icon _icon;
            int _systemImageListIndex;

            public ShellFileInfo(SHFILEINFO source)
            {
                this._displayName = source.szDisplayName;
                this._typeName = source.szTypeName;
                this._systemImageListIndex = source.iIcon;
                try
                {
                    // Without SHGFI_ICON the handle is zero, which Icon.FromHandle rejects, so
                    // Icon stays null when IconSize.None is asked for. Icon.FromHandle doesn't own
                    // the shell's handle, so the icon is copied and the handle destroyed.
                    this._icon = (Icon)Icon.FromHandle(source.hIcon).Clone();
                    ShellGetFileInfo.DestroyIcon(source.hIcon);
                }
                catch
                {
                    // Any failure in building the icon leaves Icon null rather than failing the
                    // lookup. DisplayName, TypeName and the index are already set by then.
                    this._icon = null;
                }
            }

            /// <summary>
            /// 返回简短描述。
            /// </summary>
            public string DisplayName
            {
                get { return _displayName; }
            }

            /// <summary>
            /// 返回文件类型。
            /// </summary>
            public string TypeName
            {
                get { return _typeName; }
            }

            /// <summary>
            /// 返回图标对象。
            /// </summary>
            public Icon Icon
            {
                get { return _icon; }
            }

            /// <summary>
            /// 返回系统图标的索引。
            /// </summary>
            public int SystemImageListIndex
            {
                get { return _systemImageListIndex; }
            }
        }

        /// <summary>
        /// 返回文件信息。
        /// </summary>
        private class ShellGetFileInfo
        {
            /// <summary>
            /// 获取文件的图标内容。
            /// </summary>
            public const UInt32 SHGFI_ICON = 0x000000100;

            /// <summary>
            /// 获取文件显示名称。
            /// </summary>
            public const UInt32 SHGFI_DISPLAYNAME = 0x000000200;

            /// <summary>
            /// 获取文件类型名称。
            /// </summary>
            public const UInt32 SHGFI_TYPENAME = 0x000000400;

            /// <summary>
            /// 获取大图标
            /// </summary>
            public const UInt32 SHGFI_LARGEICON = 0x000000000;

            /// <summary>
            /// 获取小图标
            /// </summary>
            public const UInt32 SHGFI_SMALLICON = 0x000000001;
            /// <summary>
            /// 返回文件对应的外壳图标的信息。
            /// </summary>
            [DllImport("shell32.dll", EntryPoint = "SHGetFileInfo")]
            public static extern IntPtr SHGetFileInfo(
                String pszPath,
                UInt32 dwFileAttributes,
                ref SHFILEINFO psfi,
                UInt32 cbSizeFileInfo,
                UInt32 uFlags);

            /// <summary>
            /// 销毁图标句柄。
            /// </summary>
            [DllImport("user32.dll", EntryPoint = "DestroyIcon")]
            public static extern bool DestroyIcon(IntPtr hIcon);

            /// <summary>
            /// IconSize.None leaves out SHGFI_ICON, so no icon handle is created. Otherwise the
            /// enum value is ORed in directly as SHGFI_LARGEICON (0) or SHGFI_SMALLICON (1).
            /// Marshal.SizeOf supplies the struct's native size as cbSizeFileInfo.
            /// </summary>
            public static SHFILEINFO GetFileInfo(string path, IconSize iconSize)
            {
                SHFILEINFO fileInfo = new SHFILEINFO();
                if (iconSize == IconSize.None)
                    SHGetFileInfo(path, 0, ref fileInfo, (uint)Marshal.SizeOf(fileInfo), SHGFI_DISPLAYNAME | SHGFI_TYPENAME);
                else
                    SHGetFileInfo(path, 0, ref fileInfo, (uint)Marshal.SizeOf(fileInfo), SHGFI_ICON | SHGFI_DISPLAYNAME | SHGFI_TYPENAME | (uint)iconSize);
                return fileInfo;
            }
        }

        /// <summary>
        /// Small and Large equal SHGFI_SMALLICON and SHGFI_LARGEICON so they can be ORed straight
        /// into the flags. None is checked in GetFileInfo and never ORed.
        /// </summary>
        public enum IconSize : uint
        {
            None = 2,
            Small = 1,
            Large = 0
        }


        /// <summary>
        /// 图标对象的定义。
        /// </summary>
        public struct SHFILEINFO
        {
            /// <summary>
            /// 获得的图标的句柄。
            /// </summary>
            public IntPtr hIcon;
            /// <summary>
            /// 图标在系统图标清单中的索引。
            /// </summary>
            public int iIcon;
            public uint dwAttributes;
            /// <summary>
            /// 简要描述。
            /// </summary>
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            /// <summary>
            /// 文件类型。
            /// </summary>
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        };

    }
}
