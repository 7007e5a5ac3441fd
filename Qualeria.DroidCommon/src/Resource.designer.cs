// Hand-written to match Resources/ (the Android build would generate it). Each resource type has its own value
// range; an id that the app's Resource also names has the same value there.
#pragma warning disable 1591

namespace Qualeria.DroidCommon
{
	public partial class Resource
	{
		public partial class Color
		{
			public const int accent = 0x7f0d0000;
			public const int gray_button = 0x7f0d0001;
		}

		public partial class Drawable
		{
			public const int color_circle = 0x7f020000;
			public const int ic_action_refresh = 0x7f020001;
			public const int ic_add_from_camera = 0x7f020002;
			public const int ic_library = 0x7f020003;
			public const int ic_no_color = 0x7f020004;
			public const int ic_offline = 0x7f020005;
			public const int ic_offline_with_online = 0x7f020006;
			public const int ic_online = 0x7f020007;
			public const int ic_save = 0x7f020008;
			public const int stroke_large = 0x7f020009;
			public const int stroke_preview = 0x7f02000a;
			public const int stroke_small = 0x7f02000b;
		}

		public partial class Id
		{
			public const int account_icon = 0x7f0a0000;
			public const int account_text = 0x7f0a0001;
			public const int allUsersFiles = 0x7f0a0002;
			public const int app_online_state = 0x7f0a0003;
			public const int canvas_layout = 0x7f0a0004;
			public const int chkBackground = 0x7f0a0005;
			public const int chkReconnectOnWifi = 0x7f0a0006;
			public const int chkRunInBackground = 0x7f0a0007;
			public const int color_picker_alpha = 0x7f0a0008;
			public const int color_picker_blue = 0x7f0a0009;
			public const int color_picker_green = 0x7f0a000a;
			public const int color_picker_ok = 0x7f0a000b;
			public const int color_picker_preview = 0x7f0a000c;
			public const int color_picker_red = 0x7f0a000d;
			public const int content_frame = 0x7f0a000e;
			public const int currentUsersFiles = 0x7f0a000f;
			public const int draw_clear = 0x7f0a0010;
			public const int draw_color = 0x7f0a0011;
			public const int draw_erase = 0x7f0a0012;
			public const int draw_save = 0x7f0a0013;
			public const int draw_stroke = 0x7f0a0014;
			public const int drawer_layout = 0x7f0a0015;
			public const int drawing_toolbar = 0x7f0a0016;
			public const int editInterval = 0x7f0a0017;
			public const int editOverlay = 0x7f0a0018;
			public const int go_online = 0x7f0a0019;
			public const int image_background = 0x7f0a001a;
			public const int imageView = 0x7f0a001b;
			public const int left_drawer = 0x7f0a001c;
			public const int mainLayout = 0x7f0a001d;
			public const int message_box_clear = 0x7f0a001e;
			public const int message_box_list = 0x7f0a001f;
			public const int message_box_row_datetime = 0x7f0a0020;
			public const int message_box_row_message = 0x7f0a0021;
			public const int nav_logout = 0x7f0a0022;
			public const int nav_messagebox = 0x7f0a0023;
			public const int nav_settings = 0x7f0a0024;
			public const int online_info = 0x7f0a0025;
			public const int online_state_icon = 0x7f0a0026;
			public const int ProgressBar = 0x7f0a0027;
			public const int progressLayout = 0x7f0a0028;
			public const int send = 0x7f0a0029;
			public const int send_button = 0x7f0a002a;
			public const int stroke_decrease = 0x7f0a002b;
			public const int stroke_increase = 0x7f0a002c;
			public const int stroke_seek_bar = 0x7f0a002d;
			public const int stroke_size_preview = 0x7f0a002e;
			public const int stroke_size_text = 0x7f0a002f;
			public const int switchUserOnlineStatus = 0x7f0a0030;
			public const int sync = 0x7f0a0031;
			public const int sync_button = 0x7f0a0032;
			public const int sync_can_container = 0x7f0a0033;
			public const int sync_description_header = 0x7f0a0034;
			public const int sync_is_container = 0x7f0a0035;
			public const int textView = 0x7f0a0036;
			public const int toolbar = 0x7f0a0037;
			public const int update_state_icon = 0x7f0a0038;
			public const int version_info = 0x7f0a0039;
		}

		public partial class Layout
		{
			public const int PhotoTileView = 0x7f030000;
			public const int account_picker_list_item = 0x7f030001;
			public const int color_picker_dialog = 0x7f030002;
			public const int drawer_header = 0x7f030003;
			public const int drawing_view = 0x7f030004;
			public const int logged_out = 0x7f030005;
			public const int message_box = 0x7f030006;
			public const int message_box_row = 0x7f030007;
			public const int navigation_drawer_default = 0x7f030008;
			public const int settings = 0x7f030009;
			public const int stroke_size_dialog = 0x7f03000a;
		}

		public partial class Menu
		{
			public const int drawer_menu = 0x7f100000;
		}

		public partial class String
		{
			public const int working = 0x7f0c0000;
			public const int drawer_open = 0x7f0c0001;
			public const int drawer_close = 0x7f0c0002;
			public const int send_button = 0x7f0c0003;
			public const int sync_button = 0x7f0c0004;
			public const int sync_sending_commands = 0x7f0c0005;
			public const int sync_sending_commands_succeded = 0x7f0c0006;
			public const int sync_sending_commands_failed = 0x7f0c0007;
			public const int sync_syncing = 0x7f0c0008;
			public const int sync_syncing_succeded = 0x7f0c0009;
			public const int sync_syncing_failed = 0x7f0c000a;
			public const int sync_syncing_progress = 0x7f0c000b;
			public const int settings_title = 0x7f0c000c;
			public const int settings_version = 0x7f0c000d;
			public const int settings_online = 0x7f0c000e;
			public const int settings_download_only_wifi = 0x7f0c000f;
			public const int settings_reconnect_only_wifi = 0x7f0c0010;
			public const int settings_run_in_background = 0x7f0c0011;
			public const int settings_interval = 0x7f0c0012;
			public const int settings_all_users_files = 0x7f0c0013;
			public const int settings_current_user_files = 0x7f0c0014;
			public const int menu_messagebox = 0x7f0c0015;
			public const int menu_logout = 0x7f0c0016;
			public const int message_box_clear = 0x7f0c0017;
			public const int attachment_cant_download = 0x7f0c0018;
			public const int photo_edit_draw = 0x7f0c0019;
			public const int photo_edit_problem_loading = 0x7f0c001a;
			public const int choose_account = 0x7f0c001b;
			public const int add_new_account = 0x7f0c001c;
			public const int online_only_app_dialog = 0x7f0c001d;
			public const int must_be_online_dialog = 0x7f0c001e;
			public const int no_valid_license_dialog = 0x7f0c001f;
			public const int generic_error_button = 0x7f0c0020;
		}

		public partial class Style
		{
			public const int AppTheme = 0x7f0e0000;
		}
	}
}
#pragma warning restore 1591
