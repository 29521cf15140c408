DROP TABLE IF EXISTS [Track]
GO
CREATE TABLE [Track] (
   [Track ID] bigint,
   [Name] nvarchar(200),
   [Artist] nvarchar(100),
   [Album] nvarchar(100),
   [Grouping] nvarchar(100),
   [Genre] nvarchar(100),
   [Kind] nvarchar(100),
   [Size] bigint,
   [Total Time] bigint,
   [Track Number] bigint,
   [Track Count] bigint,
   [Year] bigint,
   [Date Modified] datetime,
   [Date Added] datetime,
   [Bit Rate] bigint,
   [Sample Rate] bigint,
   [Comments] nvarchar(200),
   [Play Count] bigint,
   [Play Date] bigint,
   [Play Date UTC] datetime,
   [Rating] bigint,
   [Track Type] nvarchar(100),
   [Location] nvarchar(500),
   [File Folder Count] bigint,
   [Library Folder Count] bigint
)
GO
