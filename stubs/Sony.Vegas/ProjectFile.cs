namespace Sony.Vegas { public static class ProjectFile { public static void Load(Vegas vegas, string path) {} public static void Save(Vegas vegas, string path) {} } }
