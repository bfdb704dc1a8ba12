-- Sample schema served by the SQL Server stand-in as database QuanLy (see README.md).
-- Tables carry the prefix tb (cut prefix 2).

-- A list table: a column named like the table after its prefix, STT, Hidden, and more than three columns.
CREATE TABLE [dbo].[tbPhongBan] (
    [PhongBan] nvarchar(50) NOT NULL PRIMARY KEY,
    [DienGiai] nvarchar(200) NULL,
    [STT] int NULL,
    [Hidden] bit NOT NULL DEFAULT (0)
)
GO

-- A text key, two datetimes, ntext, a Hidden bit and a foreign key to the list table.
CREATE TABLE [dbo].[tbNhanVien] (
    [MaNhanVien] nvarchar(20) NOT NULL,
    [HoTen] nvarchar(100) NOT NULL,
    [NgaySinh] datetime NULL,
    [NgayVaoLam] datetime NULL,
    [DiaChi] nvarchar(200) NULL,
    [PhongBan] nvarchar(50) NULL REFERENCES [dbo].[tbPhongBan] ([PhongBan]),
    [NoiDung] ntext NULL,
    [Hidden] bit NOT NULL DEFAULT (0),
    CONSTRAINT [PK_tbNhanVien] PRIMARY KEY CLUSTERED ([MaNhanVien] ASC)
)
GO

-- An identity key; the table has a ProgrammaticAlias.
CREATE TABLE [dbo].[tbTinTuc] (
    [IdTin] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [TieuDe] nvarchar(200) NOT NULL,
    [MoTa] nvarchar(500) NULL,
    [NgayLuu] datetime NULL DEFAULT (getdate()),
    [Hidden] bit NOT NULL DEFAULT (0)
)
GO

EXEC sp_addextendedproperty N'ProgrammaticAlias', N'tbBanTin', N'SCHEMA', N'dbo', N'TABLE', N'tbTinTuc'
GO
