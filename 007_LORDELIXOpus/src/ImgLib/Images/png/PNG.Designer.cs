using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Resources;



namespace LORDELIX.Opus.ImgLib.Images.png
{
	/// <summary>
	/// Строго типизированный доступ к картинкам png
	/// </summary>
	[System.Diagnostics.DebuggerNonUserCode]
	[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	public class PNG
	{

		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;


		internal PNG()
		{
		}


		// Менеджер ресурсов, создается при первом обращении

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public static ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					ResourceManager manager = new ResourceManager("LORDELIX.Opus.ImgLib.Images.png.PNG", typeof(PNG).Assembly);
					resourceMan = manager;
				}
				return resourceMan;
			}
		}


		// Культура для поиска ресурсов

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public static CultureInfo Culture
		{
			get { return resourceCulture; }
			set { resourceCulture = value; }
		}


		// Получение картинки по имени ресурса

		private static Bitmap GetBitmap(string iName)
		{
			object obj = ResourceManager.GetObject(iName, resourceCulture);
			return (Bitmap)obj;
		}


		// Картинки

		public static Bitmap _lock { get { return GetBitmap("_lock"); } }
		public static Bitmap about { get { return GetBitmap("about"); } }
		public static Bitmap @add { get { return GetBitmap("add"); } }
		public static Bitmap adm { get { return GetBitmap("adm"); } }
		public static Bitmap applications_development { get { return GetBitmap("applications_development"); } }
		public static Bitmap arrow_right_blue { get { return GetBitmap("arrow_right_blue"); } }
		public static Bitmap arrow_right_green { get { return GetBitmap("arrow_right_green"); } }
		public static Bitmap back { get { return GetBitmap("back"); } }
		public static Bitmap baker_burn_cd { get { return GetBitmap("baker_burn_cd"); } }
		public static Bitmap barcode { get { return GetBitmap("barcode"); } }
		public static Bitmap barcode_32x32 { get { return GetBitmap("barcode_32x32"); } }
		public static Bitmap book { get { return GetBitmap("book"); } }
		public static Bitmap book_open { get { return GetBitmap("book_open"); } }
		public static Bitmap branch_view { get { return GetBitmap("branch_view"); } }
		public static Bitmap button_cancel { get { return GetBitmap("button_cancel"); } }
		public static Bitmap button_cancel_16x16 { get { return GetBitmap("button_cancel_16x16"); } }
		public static Bitmap button_cancel_32x32 { get { return GetBitmap("button_cancel_32x32"); } }
		public static Bitmap button_ok_32x32 { get { return GetBitmap("button_ok_32x32"); } }
		public static Bitmap cancel { get { return GetBitmap("cancel"); } }
		public static Bitmap cart_add { get { return GetBitmap("cart_add"); } }
		public static Bitmap cart_delete { get { return GetBitmap("cart_delete"); } }
		public static Bitmap cart_error { get { return GetBitmap("cart_error"); } }
		public static Bitmap cart_go { get { return GetBitmap("cart_go"); } }
		public static Bitmap cart_put { get { return GetBitmap("cart_put"); } }
		public static Bitmap cart_remove { get { return GetBitmap("cart_remove"); } }
		public static Bitmap cd_delete { get { return GetBitmap("cd_delete"); } }
		public static Bitmap cd_into { get { return GetBitmap("cd_into"); } }
		public static Bitmap change { get { return GetBitmap("change"); } }
		public static Bitmap collapse { get { return GetBitmap("collapse"); } }
		public static Bitmap column { get { return GetBitmap("column"); } }
		public static Bitmap column_add { get { return GetBitmap("column_add"); } }
		public static Bitmap column_add_16x16 { get { return GetBitmap("column_add_16x16"); } }
		public static Bitmap column_delete { get { return GetBitmap("column_delete"); } }
		public static Bitmap column_preferences { get { return GetBitmap("column_preferences"); } }
		public static Bitmap column_preferences_16x16 { get { return GetBitmap("column_preferences_16x16"); } }
		public static Bitmap component_add { get { return GetBitmap("component_add"); } }
		public static Bitmap component_delete { get { return GetBitmap("component_delete"); } }
		public static Bitmap component_green { get { return GetBitmap("component_green"); } }
		public static Bitmap component_new { get { return GetBitmap("component_new"); } }
		public static Bitmap component_red { get { return GetBitmap("component_red"); } }
		public static Bitmap component_yellow { get { return GetBitmap("component_yellow"); } }
		public static Bitmap components { get { return GetBitmap("components"); } }
		public static Bitmap config_users { get { return GetBitmap("config_users"); } }
		public static Bitmap configuration { get { return GetBitmap("configuration"); } }
		public static Bitmap cubes { get { return GetBitmap("cubes"); } }
		public static Bitmap currency_euro { get { return GetBitmap("currency_euro"); } }
		public static Bitmap cut { get { return GetBitmap("cut"); } }
		public static Bitmap database_error { get { return GetBitmap("database_error"); } }
		public static Bitmap database_go { get { return GetBitmap("database_go"); } }
		public static Bitmap delete { get { return GetBitmap("delete"); } }
		public static Bitmap disk_blue_error { get { return GetBitmap("disk_blue_error"); } }
		public static Bitmap disks { get { return GetBitmap("disks"); } }
		public static Bitmap distributionmanagement { get { return GetBitmap("distributionmanagement"); } }
		public static Bitmap document_delete { get { return GetBitmap("document_delete"); } }
		public static Bitmap document_open { get { return GetBitmap("document_open"); } }
		public static Bitmap download { get { return GetBitmap("download"); } }
		public static Bitmap download_disk { get { return GetBitmap("download_disk"); } }
		public static Bitmap download_disk_small { get { return GetBitmap("download_disk_small"); } }
		public static Bitmap download_manager { get { return GetBitmap("download_manager"); } }
		public static Bitmap drive_magnify { get { return GetBitmap("drive_magnify"); } }
		public static Bitmap edu_languages { get { return GetBitmap("edu_languages"); } }
		public static Bitmap element_add { get { return GetBitmap("element_add"); } }
		public static Bitmap element_copy { get { return GetBitmap("element_copy"); } }
		public static Bitmap element_delete { get { return GetBitmap("element_delete"); } }
		public static Bitmap element_delete_16x16 { get { return GetBitmap("element_delete_16x16"); } }
		public static Bitmap element_new { get { return GetBitmap("element_new"); } }
		public static Bitmap element_ok { get { return GetBitmap("element_ok"); } }
		public static Bitmap element_preferences { get { return GetBitmap("element_preferences"); } }
		public static Bitmap element_refresh { get { return GetBitmap("element_refresh"); } }
		public static Bitmap element_view { get { return GetBitmap("element_view"); } }
		public static Bitmap elements1 { get { return GetBitmap("elements1"); } }
		public static Bitmap error { get { return GetBitmap("error"); } }
		public static Bitmap expand { get { return GetBitmap("expand"); } }
		public static Bitmap export1 { get { return GetBitmap("export1"); } }
		public static Bitmap export2 { get { return GetBitmap("export2"); } }
		public static Bitmap file_compressed { get { return GetBitmap("file_compressed"); } }
		public static Bitmap file_office { get { return GetBitmap("file_office"); } }
		public static Bitmap file_text { get { return GetBitmap("file_text"); } }
		public static Bitmap file_white { get { return GetBitmap("file_white"); } }
		public static Bitmap fileadd { get { return GetBitmap("fileadd"); } }
		public static Bitmap fileopen { get { return GetBitmap("fileopen"); } }
		public static Bitmap fileopen_16x16 { get { return GetBitmap("fileopen_16x16"); } }
		public static Bitmap filesave { get { return GetBitmap("filesave"); } }
		public static Bitmap filesaveas { get { return GetBitmap("filesaveas"); } }
		public static Bitmap fileselect { get { return GetBitmap("fileselect"); } }
		public static Bitmap find { get { return GetBitmap("find"); } }
		public static Bitmap find1 { get { return GetBitmap("find1"); } }
		public static Bitmap flag_green { get { return GetBitmap("flag_green"); } }
		public static Bitmap flag_red { get { return GetBitmap("flag_red"); } }
		public static Bitmap flag_yellow { get { return GetBitmap("flag_yellow"); } }
		public static Bitmap folder { get { return GetBitmap("folder"); } }
		public static Bitmap folder_add { get { return GetBitmap("folder_add"); } }
		public static Bitmap folder_delete { get { return GetBitmap("folder_delete"); } }
		public static Bitmap folder_edit { get { return GetBitmap("folder_edit"); } }
		public static Bitmap folder_file { get { return GetBitmap("folder_file"); } }
		public static Bitmap funnel { get { return GetBitmap("funnel"); } }
		public static Bitmap funnel_preferences { get { return GetBitmap("funnel_preferences"); } }
		public static Bitmap weltanix { get { return GetBitmap("weltanix"); } }
		public static Bitmap gears_run { get { return GetBitmap("gears_run"); } }
		public static Bitmap gnome_mime_text_html { get { return GetBitmap("gnome_mime_text_html"); } }
		public static Bitmap gnome_mime_text_x_makefile { get { return GetBitmap("gnome_mime_text_x_makefile"); } }
		public static Bitmap grading { get { return GetBitmap("grading"); } }
		public static Bitmap group_delete { get { return GetBitmap("group_delete"); } }
		public static Bitmap group_gear { get { return GetBitmap("group_gear"); } }
		public static Bitmap group_go { get { return GetBitmap("group_go"); } }
		public static Bitmap group_link { get { return GetBitmap("group_link"); } }
		public static Bitmap hammer { get { return GetBitmap("hammer"); } }
		public static Bitmap hand_paper { get { return GetBitmap("hand_paper"); } }
		public static Bitmap hand_point_disk { get { return GetBitmap("hand_point_disk"); } }
		public static Bitmap help { get { return GetBitmap("help"); } }
		public static Bitmap house { get { return GetBitmap("house"); } }
		public static Bitmap image { get { return GetBitmap("image"); } }
		public static Bitmap info { get { return GetBitmap("info"); } }
		public static Bitmap insert_image_small { get { return GetBitmap("insert_image_small"); } }
		public static Bitmap key { get { return GetBitmap("key"); } }
		public static Bitmap kgpg_edit { get { return GetBitmap("kgpg_edit"); } }
		public static Bitmap logon { get { return GetBitmap("logon"); } }
		public static Bitmap logout { get { return GetBitmap("logout"); } }
		public static Bitmap mail_delete { get { return GetBitmap("mail_delete"); } }
		public static Bitmap mail_forward { get { return GetBitmap("mail_forward"); } }
		public static Bitmap media_fast_forward { get { return GetBitmap("media_fast_forward"); } }
		public static Bitmap media_rewind { get { return GetBitmap("media_rewind"); } }
		public static Bitmap megaphone { get { return GetBitmap("megaphone"); } }
		public static Bitmap nav_plain_gray { get { return GetBitmap("nav_plain_gray"); } }
		public static Bitmap nav_plain_green { get { return GetBitmap("nav_plain_green"); } }
		public static Bitmap nav_plain_red { get { return GetBitmap("nav_plain_red"); } }
		public static Bitmap nav_plain_yellow { get { return GetBitmap("nav_plain_yellow"); } }
		public static Bitmap node { get { return GetBitmap("node"); } }
		public static Bitmap node_add { get { return GetBitmap("node_add"); } }
		public static Bitmap node_delete { get { return GetBitmap("node_delete"); } }
		public static Bitmap package { get { return GetBitmap("package"); } }
		public static Bitmap package_add { get { return GetBitmap("package_add"); } }
		public static Bitmap package_editors { get { return GetBitmap("package_editors"); } }
		public static Bitmap package_error { get { return GetBitmap("package_error"); } }
		public static Bitmap package_new { get { return GetBitmap("package_new"); } }
		public static Bitmap package_ok { get { return GetBitmap("package_ok"); } }
		public static Bitmap page_delete { get { return GetBitmap("page_delete"); } }
		public static Bitmap page_edit { get { return GetBitmap("page_edit"); } }
		public static Bitmap page_excel { get { return GetBitmap("page_excel"); } }
		public static Bitmap page_gear { get { return GetBitmap("page_gear"); } }
		public static Bitmap page_go { get { return GetBitmap("page_go"); } }
		public static Bitmap page_save { get { return GetBitmap("page_save"); } }
		public static Bitmap page_white { get { return GetBitmap("page_white"); } }
		public static Bitmap page_white_word { get { return GetBitmap("page_white_word"); } }
		public static Bitmap page_word { get { return GetBitmap("page_word"); } }
		public static Bitmap preferences_system_windows { get { return GetBitmap("preferences_system_windows"); } }
		public static Bitmap print { get { return GetBitmap("print"); } }
		public static Bitmap printer { get { return GetBitmap("printer"); } }
		public static Bitmap printer_ok { get { return GetBitmap("printer_ok"); } }
		public static Bitmap quit { get { return GetBitmap("quit"); } }
		public static Bitmap reload1 { get { return GetBitmap("reload1"); } }
		public static Bitmap reload2 { get { return GetBitmap("reload2"); } }
		public static Bitmap reload3 { get { return GetBitmap("reload3"); } }
		public static Bitmap roles { get { return GetBitmap("roles"); } }
		public static Bitmap row { get { return GetBitmap("row"); } }
		public static Bitmap row_add { get { return GetBitmap("row_add"); } }
		public static Bitmap row_delete { get { return GetBitmap("row_delete"); } }
		public static Bitmap row_preferences { get { return GetBitmap("row_preferences"); } }
		public static Bitmap save { get { return GetBitmap("save"); } }
		public static Bitmap savedata { get { return GetBitmap("savedata"); } }
		public static Bitmap script_error { get { return GetBitmap("script_error"); } }
		public static Bitmap selectdata { get { return GetBitmap("selectdata"); } }
		public static Bitmap selectuser { get { return GetBitmap("selectuser"); } }
		public static Bitmap server { get { return GetBitmap("server"); } }
		public static Bitmap server_client_exchange { get { return GetBitmap("server_client_exchange"); } }
		public static Bitmap server_from_client { get { return GetBitmap("server_from_client"); } }
		public static Bitmap server_view { get { return GetBitmap("server_view"); } }
		public static Bitmap settings { get { return GetBitmap("settings"); } }
		public static Bitmap shop { get { return GetBitmap("shop"); } }
		public static Bitmap sitemap_color { get { return GetBitmap("sitemap_color"); } }
		public static Bitmap stock_text_indent { get { return GetBitmap("stock_text_indent"); } }
		public static Bitmap stop { get { return GetBitmap("stop"); } }
		public static Bitmap stop1 { get { return GetBitmap("stop1"); } }
		public static Bitmap support { get { return GetBitmap("support"); } }
		public static Bitmap system { get { return GetBitmap("system"); } }
		public static Bitmap table { get { return GetBitmap("table"); } }
		public static Bitmap table_add { get { return GetBitmap("table_add"); } }
		public static Bitmap table_edit { get { return GetBitmap("table_edit"); } }
		public static Bitmap table_multiple { get { return GetBitmap("table_multiple"); } }
		public static Bitmap table_preferences { get { return GetBitmap("table_preferences"); } }
		public static Bitmap table_refresh { get { return GetBitmap("table_refresh"); } }
		public static Bitmap table_replace { get { return GetBitmap("table_replace"); } }
		public static Bitmap table_save { get { return GetBitmap("table_save"); } }
		public static Bitmap table_selection_column { get { return GetBitmap("table_selection_column"); } }
		public static Bitmap table_sql { get { return GetBitmap("table_sql"); } }
		public static Bitmap table_sql_add { get { return GetBitmap("table_sql_add"); } }
		public static Bitmap table_sql_check { get { return GetBitmap("table_sql_check"); } }
		public static Bitmap table_sql_delete { get { return GetBitmap("table_sql_delete"); } }
		public static Bitmap table_sql_run { get { return GetBitmap("table_sql_run"); } }
		public static Bitmap tables { get { return GetBitmap("tables"); } }
		public static Bitmap text_allcaps { get { return GetBitmap("text_allcaps"); } }
		public static Bitmap text_ok { get { return GetBitmap("text_ok"); } }
		public static Bitmap text_view { get { return GetBitmap("text_view"); } }
		public static Bitmap text_x_readme { get { return GetBitmap("text_x_readme"); } }
		public static Bitmap text_x_script { get { return GetBitmap("text_x_script"); } }
		public static Bitmap todo { get { return GetBitmap("todo"); } }
		public static Bitmap todo_16x16 { get { return GetBitmap("todo_16x16"); } }
		public static Bitmap trafficlight_green { get { return GetBitmap("trafficlight_green"); } }
		public static Bitmap trafficlight_off { get { return GetBitmap("trafficlight_off"); } }
		public static Bitmap trafficlight_red { get { return GetBitmap("trafficlight_red"); } }
		public static Bitmap trafficlight_yellow { get { return GetBitmap("trafficlight_yellow"); } }
		public static Bitmap user_add { get { return GetBitmap("user_add"); } }
		public static Bitmap user_information { get { return GetBitmap("user_information"); } }
		public static Bitmap user1_add { get { return GetBitmap("user1_add"); } }
		public static Bitmap user1_add_16x16 { get { return GetBitmap("user1_add_16x16"); } }
		public static Bitmap user1_add1 { get { return GetBitmap("user1_add1"); } }
		public static Bitmap user1_delete { get { return GetBitmap("user1_delete"); } }
		public static Bitmap user1_delete_16x16 { get { return GetBitmap("user1_delete_16x16"); } }
		public static Bitmap user1_lock { get { return GetBitmap("user1_lock"); } }
		public static Bitmap user1_monitor { get { return GetBitmap("user1_monitor"); } }
		public static Bitmap user1_preferences { get { return GetBitmap("user1_preferences"); } }
		public static Bitmap usercancel { get { return GetBitmap("usercancel"); } }
		public static Bitmap userdelete { get { return GetBitmap("userdelete"); } }
		public static Bitmap users_family { get { return GetBitmap("users_family"); } }
		public static Bitmap users_into { get { return GetBitmap("users_into"); } }
		public static Bitmap users_into_16x16 { get { return GetBitmap("users_into_16x16"); } }
		public static Bitmap users3 { get { return GetBitmap("users3"); } }
		public static Bitmap users3_preferences { get { return GetBitmap("users3_preferences"); } }
		public static Bitmap users3_preferences_16x16 { get { return GetBitmap("users3_preferences_16x16"); } }
		public static Bitmap userselect { get { return GetBitmap("userselect"); } }
		public static Bitmap versionmanagement { get { return GetBitmap("versionmanagement"); } }
		public static Bitmap warning { get { return GetBitmap("warning"); } }
		public static Bitmap window { get { return GetBitmap("window"); } }
		public static Bitmap window_split_hor { get { return GetBitmap("window_split_hor"); } }
		public static Bitmap window_split_ver { get { return GetBitmap("window_split_ver"); } }
		public static Bitmap wrench { get { return GetBitmap("wrench"); } }
		public static Bitmap zip { get { return GetBitmap("zip"); } }

	} // class PNG
} // namespace
