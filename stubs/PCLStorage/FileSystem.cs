// Stand-in for the PCLStorage package (FileSystem, IFolder, IFile and their enums), written from
// the calls in TimeTrackerShared/src/ItemPersistenceService.cs. Files are stored for real in
// the folder "LocalStorage" beside the running program.
using System;
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
    public enum ExistenceCheckResult
    {
        NotFound,
        FileExists
    }

    public enum CreationCollisionOption
    {
        ReplaceExisting
    }

    public enum NameCollisionOption
    {
        GenerateUniqueName
    }

    public interface IFile
    {
        Task<string> ReadAllTextAsync();
        Task WriteAllTextAsync(string contents);
        Task RenameAsync(string newName, NameCollisionOption collisionOption);
    }

    public interface IFolder
    {
        Task<ExistenceCheckResult> CheckExistsAsync(string name);
        Task<IFile> GetFileAsync(string name);
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option);
    }

    public interface IFileSystem
    {
        IFolder LocalStorage { get; }
    }

    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new LocalFileSystem();

        class LocalFileSystem : IFileSystem
        {
            public IFolder LocalStorage { get; } = new LocalFolder(Path.Combine(AppContext.BaseDirectory, "LocalStorage"));
        }

        class LocalFolder : IFolder
        {
            readonly string path;

            public LocalFolder(string path)
            {
                this.path = path;
            }

            public Task<ExistenceCheckResult> CheckExistsAsync(string name)
            {
                return Task.FromResult(File.Exists(Path.Combine(path, name)) ? ExistenceCheckResult.FileExists : ExistenceCheckResult.NotFound);
            }

            /// <summary>
            /// A missing file gives null in this stub, unlike PCLStorage, which throws a
            /// FileNotFoundException.
            /// </summary>
            public Task<IFile> GetFileAsync(string name)
            {
                var filePath = Path.Combine(path, name);
                return Task.FromResult<IFile>(File.Exists(filePath) ? new LocalFile(filePath) : null);
            }

            public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option)
            {
                Directory.CreateDirectory(path);
                var filePath = Path.Combine(path, desiredName);
                // ReplaceExisting: the file starts empty whether or not it was there before.
                File.WriteAllText(filePath, string.Empty);
                return Task.FromResult<IFile>(new LocalFile(filePath));
            }
        }

        class LocalFile : IFile
        {
            string path;

            public LocalFile(string path)
            {
                this.path = path;
            }

            public Task<string> ReadAllTextAsync()
            {
                return Task.FromResult(File.ReadAllText(path));
            }

            public Task WriteAllTextAsync(string contents)
            {
                File.WriteAllText(path, contents);
                return Task.CompletedTask;
            }

            public Task RenameAsync(string newName, NameCollisionOption collisionOption)
            {
                // GenerateUniqueName: a taken name gets " (2)", " (3)", ... before its extension.
                var folder = Path.GetDirectoryName(path);
                var target = Path.Combine(folder, newName);
                for (int n = 2; File.Exists(target); n++)
                {
                    target = Path.Combine(folder, Path.GetFileNameWithoutExtension(newName) + " (" + n + ")" + Path.GetExtension(newName));
                }
                File.Move(path, target);
                path = target;
                return Task.CompletedTask;
            }
        }
    }
}
