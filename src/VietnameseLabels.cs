/*
 * Turns database table and column names into Vietnamese captions for generated forms through two
 * fixed lookup tables. getTVN gives an upper-case heading for a table name, and getVN gives a
 * field label for a column name. Both fall back to the input text when no case matches.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace GenBLLayer
{
	/// <summary>
	/// Like a map
	/// </summary>
	internal class VietnameseLabels
	{
		public static string getTVN(string str)
		{
			// Lowercasing first makes table matching case-insensitive, so NhanVien and NHANVIEN
			// both reach the nhanvien case. A null argument throws here.
			str=str.ToLower();
			switch(str)
			{
                case "tintuc":          return "CẬP NHẬT TIN TỨC".ToUpper();
                case "dsdt":            return "CẬP NHẬT DANH SÁCH DSDT".ToUpper();
                case "link":            return "CẬP NHẬT LIÊN KẾT WEB".ToUpper();
                case "loaidsdt":        return "CẬP NHẬT LOẠI DSDT".ToUpper();
                case "nhanvien":        return "CẬP NHẬT NHÂN VIÊN".ToUpper();
                case "phongban":        return "CẬP NHẬT PHÒNG BAN".ToUpper();
                case "chucvu":          return "CẬP NHẬT CHỨC VỤ".ToUpper();
                case "dantoc":          return "CẬP NHẬT DÂN TỘC".ToUpper();


                // Unknown names come back upper-cased from the lowered copy; for example, SanPham
                // becomes SANPHAM.
                default:                return str.ToUpper();
			}
		}

        public static string getVN(string str)
        {
            // Unlike getTVN, matching here is exact and case-sensitive: MoTa gives Mô tả, but mota
            // falls through unchanged. A null name reaches default, so null is returned.
            switch (str)
            {
                //Bảng tin tức
                case "MoTa": return "Mô tả";
                case "NoiDungChiTiet": return "Nội dung chi tiết";
                case "NgayLuu": return "Ngày lưu";
                case "LoaiTin": return "Loại tin";
                case "IdPage": return "Mã trang web";
                case "TieuDe": return "Tiêu đề";
                //End Bảng tin tức

                //Bảng DSDT
                case "TenDSDT": return "Tên DSDT";
                case "LoaiDSDT": return "Loại DSDT";
                case "MaDSDT": return "Mã DSDT";
                case "MoTaChiTiet": return "Mô tả chi tiết";
                case "LinkAnh": return "Liên kết ảnh";
                case "LinkFile": return "Liên kết file";
                case "DienGiai": return "Diễn giải";
                //End Bảng Bảng DSDT

                //Bảng Links
                case "IdLink": return "Mã liên kết";
                case "TenLink": return "Tên liên kết";
                case "LoaiLink": return "Loại liên kết";
                //End Bảng Links

                //Bảng HV
                case "MaHocVien" : return "Mã học viên";

                //End Bảng HV

                //NV
                case "MaNhanVien" : return "Mã nhân viên";
                case "HoTen" : return "Họ tên";
                case "DiaChi" : return "Địa chỉ";
                case "NoiDung" : return "Nội dung";
                case "DanToc" : return "Dân tộc";
                case "ChucVu" : return "Chức vụ";
                case "NgaySinh" : return "Ngày sinh";
                case "PhongBan" : return "Phòng ban";
                case "Diem" : return "Điểm";
                case "GioiTinh" : return "Giới tính";
                //End NV

                //Bảng Đơn vị công tác
                case "DienThoai" : return "Điện thoại";
                case "DienThoaiDD" : return "Điện thoại DD";
                case "DienThoaiCD" : return "Điện thoại CĐ";
                //End Bảng Đơn vị công tác

                default: return str;
            }
        }
	}
}
