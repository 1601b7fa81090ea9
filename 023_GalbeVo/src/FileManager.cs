/*
 * Reads, writes and deletes the single text file named by FilePath, which holds the configuration
 * as JSON. Setting FilePath first makes sure its directory exists, and every other member works on
 * that path. Failures are reported only through the logger instead of being thrown: a failed read
 * returns an empty string and a failed write just returns. Writes are serialized with a lock,
 * while reads and deletes are not.
 */
using System;
using System.IO;
using System.Threading;
using Serilog;

namespace GalbeVo;

internal class FileManager
{
    private readonly ILogger _classLogger;

    internal FileManager(ILogger classLogger)
    {
        _classLogger = classLogger.ForContext<FileManager>();
        _classLogger.Debug("FileManager initialized");
    }

    private string _filePath = string.Empty;
    private readonly SemaphoreSlim _fileSemaphore = new(1, 1);
    private readonly object _fileLocker = new();

    public string FilePath
    {
        get => _filePath;
        set
        {
            // The path is stored before the directory check, so it stays set even if creating the
            // directory fails. That failure is only logged, and later file calls report their own
            // errors.
            _filePath = value;
            var directoryName = Path.GetDirectoryName(_filePath);
            _classLogger.Debug("Configuration file directory: {Path}", directoryName);
            if (Crestron.SimplSharp.CrestronIO.Directory.Exists(directoryName)) return;
            _classLogger.Debug("Directory Doesn't Exists. Creating new one");
            try
            {
                Crestron.SimplSharp.CrestronIO.Directory.CreateDirectory(directoryName);
            }
            catch
            {
                _classLogger.Debug("Error occurred while creating the directory: {Path}", directoryName);
            }
        }
    }

    public bool FindFile() => File.Exists(FilePath);


    public void WriteStringToFile(string stringData)
    {
        lock (_fileLocker)
        {
            if (!FindFile())
            {
                _classLogger.Debug("Configuration file does not exist. Creating new file at {Path}", FilePath);
                try
                {
                    // Close releases the handle that File.Create returns, so WriteAllText below
                    // can open the file.
                    File.Create(FilePath).Close();
                }
                catch (Exception ex)
                {
                    _classLogger.Error("Error occurred while creating the file: {Error}", ex.Message);
                    return;
                }
            }

            try
            {
                _classLogger.Debug("writing to the file: {Path}:", FilePath);
                _classLogger.Verbose("--> Content {Content}", stringData);
                // Replaces any existing content entirely rather than appending to it.
                File.WriteAllText(FilePath, stringData);
            }
            catch (Exception ex)
            {
                _classLogger.Error("Error occurred while writing JSON data to the file: {Error}", ex.Message);
            }
        }
    }

    public string ReadStringFromFile()
    {
        try
        {
            _classLogger.Debug("reading String data from the file: {Path}", FilePath);
            var contents = File.ReadAllText(FilePath);
            _classLogger.Verbose("-->: {Data}", contents);
            return contents;
        }
        catch (Exception ex)
        {
            _classLogger.Error("Error occurred while reading String data from the file: {Error}", ex.Message);
            // The empty string stands for a missing or unreadable file, and callers go on to parse
            // it as JSON.
            return "";
        }
    }

    public void DeleteFile()
    {
        // A missing file is only logged, so calling this when no file exists does nothing else.
        if (FindFile())
        {
            _classLogger.Debug("Deleting file: {Path}", FilePath);
            try
            {
                File.Delete(FilePath);
            }
            catch (Exception ex)
            {
                _classLogger.Error("Error occurred while deleting the file: {Error}", ex.Message);
            }
        }
        else
        {
            _classLogger.Debug("File does not exist, cannot delete: {Path}", FilePath);
        }
    }
}
