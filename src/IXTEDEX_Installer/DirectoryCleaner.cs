using System.IO;
using System.Threading.Tasks;

public static class DirectoryCleaner
{
	public static async Task DeleteDirectoryReqursive(string directoryPath, bool deleteRoot)
	{
		try
		{
			if (Directory.Exists(directoryPath))
			{
				foreach (string filePath in Directory.GetFiles(directoryPath))
				{
					File.Delete(filePath);
				}
				foreach (string text in Directory.GetDirectories(directoryPath))
				{
					DeleteDirectoryReqursive(text, deleteRoot);
				}
				if (deleteRoot)
				{
					Directory.Delete(directoryPath);
				}
			}
		}
		catch (IOException ex)
		{
			Logger.Error(ex.Message, "DeleteDirectoryReqursive", 101);
		}
	}

	// Whether the installed folder is there to delete
	public static bool Exists(string directoryPath)
	{
		return !string.IsNullOrEmpty(directoryPath) && Directory.Exists(directoryPath);
	}
}
