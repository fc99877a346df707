#pragma warning disable 1591

namespace Solrevel.Droid {
	
	
	/// <summary>
	///  Wrapper for application resource identifiers, including classes for Layout, Id etc.
	/// </summary>
	public partial class Resource {
		
		/// <summary>
		/// Ids of the id resource type, used with FindViewById and similar lookups. A leading @ (as
		/// on add, async and fixed) only lets a C# keyword serve as a name and is not part of the
		/// resource name. Each comment repeats its constant in hexadecimal: for ALT, 0x7f070033 is
		/// 2131165235. Because every value is const, it is copied into the calling code at compile
		/// time. Code compiled against an earlier copy of this class keeps the numbers it saw until
		/// it is rebuilt.
		/// </summary>
		public class Id {
			
			// aapt resource value: 0x7f070033
			public const int ALT = 2131165235;
			
			// aapt resource value: 0x7f070034
			public const int CTRL = 2131165236;
			
			// aapt resource value: 0x7f0700cf
			public const int ErrorMessageTextView = 2131165391;
			
			// aapt resource value: 0x7f070035
			public const int FUNCTION = 2131165237;
			
			// aapt resource value: 0x7f0700ce
			public const int LoginLogoImageView = 2131165390;
			
			// aapt resource value: 0x7f070036
			public const int META = 2131165238;
			
			// aapt resource value: 0x7f07001c
			public const int MvvmCrossTagId = 2131165212;
			
			// aapt resource value: 0x7f07001d
			public const int MvxBindingTagUnique = 2131165213;
			
			// aapt resource value: 0x7f070037
			public const int SHIFT = 2131165239;
			
			// aapt resource value: 0x7f070038
			public const int SYM = 2131165240;
			
			// aapt resource value: 0x7f070091
			public const int absenceCommentTextView = 2131165329;
			
			// aapt resource value: 0x7f07008c
			public const int abwesenheitsGrundLabel = 2131165324;
			
			// aapt resource value: 0x7f0700dd
			public const int action0 = 2131165405;
			
			// aapt resource value: 0x7f07007d
			public const int action_bar = 2131165309;
			
			// aapt resource value: 0x7f070001
			public const int action_bar_activity_content = 2131165185;
			
			// aapt resource value: 0x7f07007c
			public const int action_bar_container = 2131165308;
			
			// aapt resource value: 0x7f070078
			public const int action_bar_root = 2131165304;
			
			// aapt resource value: 0x7f070002
			public const int action_bar_spinner = 2131165186;
			
			// aapt resource value: 0x7f07005c
			public const int action_bar_subtitle = 2131165276;
			
			// aapt resource value: 0x7f07005b
			public const int action_bar_title = 2131165275;
			
			// aapt resource value: 0x7f0700da
			public const int action_container = 2131165402;
			
			// aapt resource value: 0x7f07007e
			public const int action_context_bar = 2131165310;
			
			// aapt resource value: 0x7f07012b
			public const int action_delete = 2131165483;
			
			// aapt resource value: 0x7f0700e1
			public const int action_divider = 2131165409;
			
			// aapt resource value: 0x7f0700db
			public const int action_image = 2131165403;
			
			// aapt resource value: 0x7f070003
			public const int action_menu_divider = 2131165187;
			
			// aapt resource value: 0x7f070004
			public const int action_menu_presenter = 2131165188;
			
			// aapt resource value: 0x7f07007a
			public const int action_mode_bar = 2131165306;
			
			// aapt resource value: 0x7f070079
			public const int action_mode_bar_stub = 2131165305;
			
			// aapt resource value: 0x7f07005d
			public const int action_mode_close_button = 2131165277;
			
			// aapt resource value: 0x7f07012a
			public const int action_rdy = 2131165482;
			
			// aapt resource value: 0x7f07012e
			public const int action_search = 2131165486;
			
			// aapt resource value: 0x7f07012c
			public const int action_settings = 2131165484;
			
			// aapt resource value: 0x7f0700dc
			public const int action_text = 2131165404;
			
			// aapt resource value: 0x7f07012d
			public const int action_today = 2131165485;
			
			// aapt resource value: 0x7f0700ea
			public const int actions = 2131165418;
			
			// aapt resource value: 0x7f07005e
			public const int activity_chooser_view_content = 2131165278;
			
			// aapt resource value: 0x7f07002d
			public const int @add = 2131165229;
			
			// aapt resource value: 0x7f070119
			public const int aidTextBox = 2131165465;
			
			// aapt resource value: 0x7f070094
			public const int alertEditText = 2131165332;
			
			// aapt resource value: 0x7f070093
			public const int alertMessage = 2131165331;
			
			// aapt resource value: 0x7f070071
			public const int alertTitle = 2131165297;
			
			// aapt resource value: 0x7f070053
			public const int all = 2131165267;
			
			// aapt resource value: 0x7f070039
			public const int always = 2131165241;
			
			// aapt resource value: 0x7f0700b2
			public const int appUnlockPager = 2131165362;
			
			// aapt resource value: 0x7f0700a0
			public const int app_unlock_confirm_button0 = 2131165344;
			
			// aapt resource value: 0x7f070097
			public const int app_unlock_confirm_button1 = 2131165335;
			
			// aapt resource value: 0x7f070098
			public const int app_unlock_confirm_button2 = 2131165336;
			
			// aapt resource value: 0x7f070099
			public const int app_unlock_confirm_button3 = 2131165337;
			
			// aapt resource value: 0x7f07009a
			public const int app_unlock_confirm_button4 = 2131165338;
			
			// aapt resource value: 0x7f07009b
			public const int app_unlock_confirm_button5 = 2131165339;
			
			// aapt resource value: 0x7f07009c
			public const int app_unlock_confirm_button6 = 2131165340;
			
			// aapt resource value: 0x7f07009d
			public const int app_unlock_confirm_button7 = 2131165341;
			
			// aapt resource value: 0x7f07009e
			public const int app_unlock_confirm_button8 = 2131165342;
			
			// aapt resource value: 0x7f07009f
			public const int app_unlock_confirm_button9 = 2131165343;
			
			// aapt resource value: 0x7f0700ae
			public const int app_unlock_enter_button0 = 2131165358;
			
			// aapt resource value: 0x7f0700a5
			public const int app_unlock_enter_button1 = 2131165349;
			
			// aapt resource value: 0x7f0700a6
			public const int app_unlock_enter_button2 = 2131165350;
			
			// aapt resource value: 0x7f0700a7
			public const int app_unlock_enter_button3 = 2131165351;
			
			// aapt resource value: 0x7f0700a8
			public const int app_unlock_enter_button4 = 2131165352;
			
			// aapt resource value: 0x7f0700a9
			public const int app_unlock_enter_button5 = 2131165353;
			
			// aapt resource value: 0x7f0700aa
			public const int app_unlock_enter_button6 = 2131165354;
			
			// aapt resource value: 0x7f0700ab
			public const int app_unlock_enter_button7 = 2131165355;
			
			// aapt resource value: 0x7f0700ac
			public const int app_unlock_enter_button8 = 2131165356;
			
			// aapt resource value: 0x7f0700ad
			public const int app_unlock_enter_button9 = 2131165357;
			
			// aapt resource value: 0x7f070057
			public const int @async = 2131165271;
			
			// aapt resource value: 0x7f070045
			public const int auto = 2131165253;
			
			// aapt resource value: 0x7f070030
			public const int beginning = 2131165232;
			
			// aapt resource value: 0x7f070103
			public const int bisEditText = 2131165443;
			
			// aapt resource value: 0x7f070102
			public const int bisLabel = 2131165442;
			
			// aapt resource value: 0x7f070058
			public const int blocking = 2131165272;
			
			// aapt resource value: 0x7f07003e
			public const int bottom = 2131165246;
			
			// aapt resource value: 0x7f070112
			public const int bottomBar = 2131165458;
			
			// aapt resource value: 0x7f070104
			public const int breakdurationcontainer = 2131165444;
			
			// aapt resource value: 0x7f0700f4
			public const int buttonContainer = 2131165428;
			
			// aapt resource value: 0x7f070064
			public const int buttonPanel = 2131165284;
			
			// aapt resource value: 0x7f07010d
			public const int calendarReminder = 2131165453;
			
			// aapt resource value: 0x7f0700de
			public const int cancel_action = 2131165406;
			
			// aapt resource value: 0x7f0700d9
			public const int cancel_button = 2131165401;
			
			// aapt resource value: 0x7f070046
			public const int center = 2131165254;
			
			// aapt resource value: 0x7f070047
			public const int center_horizontal = 2131165255;
			
			// aapt resource value: 0x7f070048
			public const int center_vertical = 2131165256;
			
			// aapt resource value: 0x7f070074
			public const int checkbox = 2131165300;
			
			// aapt resource value: 0x7f0700e6
			public const int chronometer = 2131165414;
			
			// aapt resource value: 0x7f07004f
			public const int clip_horizontal = 2131165263;
			
			// aapt resource value: 0x7f070050
			public const int clip_vertical = 2131165264;
			
			// aapt resource value: 0x7f07003a
			public const int collapseActionView = 2131165242;
			
			// aapt resource value: 0x7f0700b8
			public const int confirmButton = 2131165368;
			
			// aapt resource value: 0x7f070095
			public const int confirmHeaderTextView = 2131165333;
			
			// aapt resource value: 0x7f0700b6
			public const int confirmPasswordTextView = 2131165366;
			
			// aapt resource value: 0x7f0700bb
			public const int container = 2131165371;
			
			// aapt resource value: 0x7f070067
			public const int contentPanel = 2131165287;
			
			// aapt resource value: 0x7f0700bc
			public const int coordinator = 2131165372;
			
			// aapt resource value: 0x7f07011a
			public const int costCenterTextBox = 2131165466;
			
			// aapt resource value: 0x7f07006e
			public const int custom = 2131165294;
			
			// aapt resource value: 0x7f07006d
			public const int customPanel = 2131165293;
			
			// aapt resource value: 0x7f0700cc
			public const int date = 2131165388;
			
			// aapt resource value: 0x7f0700cb
			public const int dayOfTheWeek = 2131165387;
			
			// aapt resource value: 0x7f0700cd
			public const int daySummaryView = 2131165389;
			
			// aapt resource value: 0x7f07007b
			public const int decor_content_parent = 2131165307;
			
			// aapt resource value: 0x7f070061
			public const int default_activity_button = 2131165281;
			
			// aapt resource value: 0x7f0700a2
			public const int deleteButton = 2131165346;
			
			// aapt resource value: 0x7f0700a1
			public const int deleteButtonContainer = 2131165345;
			
			// aapt resource value: 0x7f0700be
			public const int design_bottom_sheet = 2131165374;
			
			// aapt resource value: 0x7f0700c5
			public const int design_menu_item_action_area = 2131165381;
			
			// aapt resource value: 0x7f0700c4
			public const int design_menu_item_action_area_stub = 2131165380;
			
			// aapt resource value: 0x7f0700c3
			public const int design_menu_item_text = 2131165379;
			
			// aapt resource value: 0x7f0700c2
			public const int design_navigation_view = 2131165378;
			
			// aapt resource value: 0x7f07011f
			public const int digitalclock = 2131165471;
			
			// aapt resource value: 0x7f07011d
			public const int digitalclockBackground = 2131165469;
			
			// aapt resource value: 0x7f070021
			public const int disableHome = 2131165217;
			
			// aapt resource value: 0x7f070121
			public const int disableIconView = 2131165473;
			
			// aapt resource value: 0x7f07010e
			public const int divider1 = 2131165454;
			
			// aapt resource value: 0x7f07007f
			public const int edit_query = 2131165311;
			
			// aapt resource value: 0x7f070031
			public const int end = 2131165233;
			
			// aapt resource value: 0x7f0700ec
			public const int end_padder = 2131165420;
			
			// aapt resource value: 0x7f070040
			public const int enterAlways = 2131165248;
			
			// aapt resource value: 0x7f070041
			public const int enterAlwaysCollapsed = 2131165249;
			
			// aapt resource value: 0x7f070042
			public const int exitUntilCollapsed = 2131165250;
			
			// aapt resource value: 0x7f07005f
			public const int expand_activities_button = 2131165279;
			
			// aapt resource value: 0x7f070073
			public const int expanded_menu = 2131165299;
			
			// aapt resource value: 0x7f070111
			public const int fallBackTextView = 2131165457;
			
			// aapt resource value: 0x7f07008f
			public const int fehlzeitenContainer = 2131165327;
			
			// aapt resource value: 0x7f07008e
			public const int fehlzeitlabel = 2131165326;
			
			// aapt resource value: 0x7f070051
			public const int fill = 2131165265;
			
			// aapt resource value: 0x7f070052
			public const int fill_horizontal = 2131165266;
			
			// aapt resource value: 0x7f070049
			public const int fill_vertical = 2131165257;
			
			// aapt resource value: 0x7f0700d5
			public const int fingerprint_container = 2131165397;
			
			// aapt resource value: 0x7f0700d6
			public const int fingerprint_description = 2131165398;
			
			// aapt resource value: 0x7f0700d7
			public const int fingerprint_icon = 2131165399;
			
			// aapt resource value: 0x7f0700d8
			public const int fingerprint_status = 2131165400;
			
			// aapt resource value: 0x7f0700c7
			public const int firstPinCharEntered = 2131165383;
			
			// aapt resource value: 0x7f070055
			public const int @fixed = 2131165269;
			
			// aapt resource value: 0x7f070059
			public const int forever = 2131165273;
			
			// aapt resource value: 0x7f0700ca
			public const int fourthPinCharEntered = 2131165386;
			
			// aapt resource value: 0x7f07011b
			public const int fromTillTextBox = 2131165467;
			
			// aapt resource value: 0x7f070108
			public const int gestempeltLabel = 2131165448;
			
			// aapt resource value: 0x7f070109
			public const int gestempeltTextView = 2131165449;
			
			// aapt resource value: 0x7f07000a
			public const int ghost_view = 2131165194;
			
			// aapt resource value: 0x7f0700fe
			public const int headerContainer = 2131165438;
			
			// aapt resource value: 0x7f0700a3
			public const int headerTextView = 2131165347;
			
			// aapt resource value: 0x7f070005
			public const int home = 2131165189;
			
			// aapt resource value: 0x7f070022
			public const int homeAsUp = 2131165218;
			
			// aapt resource value: 0x7f0700f8
			public const int hours_picker = 2131165432;
			
			// aapt resource value: 0x7f070063
			public const int icon = 2131165283;
			
			// aapt resource value: 0x7f0700f2
			public const int iconImageView = 2131165426;
			
			// aapt resource value: 0x7f0700eb
			public const int icon_group = 2131165419;
			
			// aapt resource value: 0x7f07003b
			public const int ifRoom = 2131165243;
			
			// aapt resource value: 0x7f070060
			public const int image = 2131165280;
			
			// aapt resource value: 0x7f0700e7
			public const int info = 2131165415;
			
			// aapt resource value: 0x7f070113
			public const int isUpdateInProgressProgressBar = 2131165459;
			
			// aapt resource value: 0x7f07005a
			public const int italic = 2131165274;
			
			// aapt resource value: 0x7f070000
			public const int item_touch_helper_previous_elevation = 2131165184;
			
			// aapt resource value: 0x7f0700ba
			public const int largeLabel = 2131165370;
			
			// aapt resource value: 0x7f070110
			public const int lastUpdate = 2131165456;
			
			// aapt resource value: 0x7f07004a
			public const int left = 2131165258;
			
			// aapt resource value: 0x7f070017
			public const int line1 = 2131165207;
			
			// aapt resource value: 0x7f070018
			public const int line3 = 2131165208;
			
			// aapt resource value: 0x7f07001e
			public const int listMode = 2131165214;
			
			// aapt resource value: 0x7f0700ee
			public const int listView = 2131165422;
			
			// aapt resource value: 0x7f07010f
			public const int listViewContainer = 2131165455;
			
			// aapt resource value: 0x7f070062
			public const int list_item = 2131165282;
			
			// aapt resource value: 0x7f0700d3
			public const int loginButton = 2131165395;
			
			// aapt resource value: 0x7f0700af
			public const int loginButtonContainer = 2131165359;
			
			// aapt resource value: 0x7f0700d0
			public const int loginTitle = 2131165392;
			
			// aapt resource value: 0x7f0700b0
			public const int loginwithusernamebutton = 2131165360;
			
			// aapt resource value: 0x7f0700b1
			public const int logoutButton = 2131165361;
			
			// aapt resource value: 0x7f070129
			public const int masked = 2131165481;
			
			// aapt resource value: 0x7f0700e0
			public const int media_actions = 2131165408;
			
			// aapt resource value: 0x7f070122
			public const int message = 2131165474;
			
			// aapt resource value: 0x7f070032
			public const int middle = 2131165234;
			
			// aapt resource value: 0x7f070054
			public const int mini = 2131165268;
			
			// aapt resource value: 0x7f0700f9
			public const int minutes_picker = 2131165433;
			
			// aapt resource value: 0x7f070090
			public const int missingTimeTextView = 2131165328;
			
			// aapt resource value: 0x7f070028
			public const int multiply = 2131165224;
			
			// aapt resource value: 0x7f070117
			public const int nameTextBox = 2131165463;
			
			// aapt resource value: 0x7f0700c1
			public const int navigation_header_container = 2131165377;
			
			// aapt resource value: 0x7f07003c
			public const int never = 2131165244;
			
			// aapt resource value: 0x7f070114
			public const int noOrdersAvailable = 2131165460;
			
			// aapt resource value: 0x7f070023
			public const int none = 2131165219;
			
			// aapt resource value: 0x7f07001f
			public const int normal = 2131165215;
			
			// aapt resource value: 0x7f0700e9
			public const int notification_background = 2131165417;
			
			// aapt resource value: 0x7f0700e3
			public const int notification_main_column = 2131165411;
			
			// aapt resource value: 0x7f0700e2
			public const int notification_main_column_container = 2131165410;
			
			// aapt resource value: 0x7f0700fd
			public const int pager = 2131165437;
			
			// aapt resource value: 0x7f07004d
			public const int parallax = 2131165261;
			
			// aapt resource value: 0x7f070066
			public const int parentPanel = 2131165286;
			
			// aapt resource value: 0x7f07000b
			public const int parent_matrix = 2131165195;
			
			// aapt resource value: 0x7f0700d2
			public const int passwordEditText = 2131165394;
			
			// aapt resource value: 0x7f070105
			public const int pauseLabel = 2131165445;
			
			// aapt resource value: 0x7f070124
			public const int pauseRecommendation = 2131165476;
			
			// aapt resource value: 0x7f070106
			public const int pauseTextView = 2131165446;
			
			// aapt resource value: 0x7f0700f7
			public const int pickerContainer = 2131165431;
			
			// aapt resource value: 0x7f07004e
			public const int pin = 2131165262;
			
			// aapt resource value: 0x7f070096
			public const int pinLengthVisualizer = 2131165334;
			
			// aapt resource value: 0x7f0700a4
			public const int pinstringLengthVisualizer = 2131165348;
			
			// aapt resource value: 0x7f070006
			public const int progress_circular = 2131165190;
			
			// aapt resource value: 0x7f070007
			public const int progress_horizontal = 2131165191;
			
			// aapt resource value: 0x7f070076
			public const int radio = 2131165302;
			
			// aapt resource value: 0x7f0700ff
			public const int reasonTextView = 2131165439;
			
			// aapt resource value: 0x7f0700d4
			public const int resetButton = 2131165396;
			
			// aapt resource value: 0x7f07004b
			public const int right = 2131165259;
			
			// aapt resource value: 0x7f0700e8
			public const int right_icon = 2131165416;
			
			// aapt resource value: 0x7f0700e4
			public const int right_side = 2131165412;
			
			// aapt resource value: 0x7f070092
			public const int saveButton = 2131165330;
			
			// aapt resource value: 0x7f07000c
			public const int save_image_matrix = 2131165196;
			
			// aapt resource value: 0x7f07000d
			public const int save_non_transition_alpha = 2131165197;
			
			// aapt resource value: 0x7f07000e
			public const int save_scale_type = 2131165198;
			
			// aapt resource value: 0x7f070029
			public const int screen = 2131165225;
			
			// aapt resource value: 0x7f070043
			public const int scroll = 2131165251;
			
			// aapt resource value: 0x7f07006c
			public const int scrollIndicatorDown = 2131165292;
			
			// aapt resource value: 0x7f070068
			public const int scrollIndicatorUp = 2131165288;
			
			// aapt resource value: 0x7f070069
			public const int scrollView = 2131165289;
			
			// aapt resource value: 0x7f070056
			public const int scrollable = 2131165270;
			
			// aapt resource value: 0x7f070081
			public const int search_badge = 2131165313;
			
			// aapt resource value: 0x7f070080
			public const int search_bar = 2131165312;
			
			// aapt resource value: 0x7f070082
			public const int search_button = 2131165314;
			
			// aapt resource value: 0x7f070087
			public const int search_close_btn = 2131165319;
			
			// aapt resource value: 0x7f070083
			public const int search_edit_frame = 2131165315;
			
			// aapt resource value: 0x7f070089
			public const int search_go_btn = 2131165321;
			
			// aapt resource value: 0x7f070084
			public const int search_mag_icon = 2131165316;
			
			// aapt resource value: 0x7f070085
			public const int search_plate = 2131165317;
			
			// aapt resource value: 0x7f070086
			public const int search_src_text = 2131165318;
			
			// aapt resource value: 0x7f07008a
			public const int search_voice_btn = 2131165322;
			
			// aapt resource value: 0x7f0700c8
			public const int secondPinCharEntered = 2131165384;
			
			// aapt resource value: 0x7f07008b
			public const int select_dialog_listview = 2131165323;
			
			// aapt resource value: 0x7f070125
			public const int set30MinButton = 2131165477;
			
			// aapt resource value: 0x7f070126
			public const int set45MinButton = 2131165478;
			
			// aapt resource value: 0x7f070127
			public const int set60MinButton = 2131165479;
			
			// aapt resource value: 0x7f070075
			public const int shortcut = 2131165301;
			
			// aapt resource value: 0x7f070024
			public const int showCustom = 2131165220;
			
			// aapt resource value: 0x7f070025
			public const int showHome = 2131165221;
			
			// aapt resource value: 0x7f0700b7
			public const int showPasswordPolicyButton = 2131165367;
			
			// aapt resource value: 0x7f070026
			public const int showTitle = 2131165222;
			
			// aapt resource value: 0x7f0700fc
			public const int slidingTabLayout = 2131165436;
			
			// aapt resource value: 0x7f0700b9
			public const int smallLabel = 2131165369;
			
			// aapt resource value: 0x7f0700c0
			public const int snackbar_action = 2131165376;
			
			// aapt resource value: 0x7f0700bf
			public const int snackbar_text = 2131165375;
			
			// aapt resource value: 0x7f070044
			public const int snap = 2131165252;
			
			// aapt resource value: 0x7f070065
			public const int spacer = 2131165285;
			
			// aapt resource value: 0x7f07008d
			public const int spinner1 = 2131165325;
			
			// aapt resource value: 0x7f070008
			public const int split_action_bar = 2131165192;
			
			// aapt resource value: 0x7f07002a
			public const int src_atop = 2131165226;
			
			// aapt resource value: 0x7f07002b
			public const int src_in = 2131165227;
			
			// aapt resource value: 0x7f07002c
			public const int src_over = 2131165228;
			
			// aapt resource value: 0x7f070107
			public const int stampContainer = 2131165447;
			
			// aapt resource value: 0x7f07004c
			public const int start = 2131165260;
			
			// aapt resource value: 0x7f07011e
			public const int startTimerImage = 2131165470;
			
			// aapt resource value: 0x7f070116
			public const int statusIconImageView = 2131165462;
			
			// aapt resource value: 0x7f0700df
			public const int status_bar_latest_event_content = 2131165407;
			
			// aapt resource value: 0x7f070120
			public const int stopTimerImage = 2131165472;
			
			// aapt resource value: 0x7f070077
			public const int submenuarrow = 2131165303;
			
			// aapt resource value: 0x7f070088
			public const int submit_area = 2131165320;
			
			// aapt resource value: 0x7f070020
			public const int tabMode = 2131165216;
			
			// aapt resource value: 0x7f0700f5
			public const int termofuseconfirmbutton = 2131165429;
			
			// aapt resource value: 0x7f0700f6
			public const int termofusedismissbutton = 2131165430;
			
			// aapt resource value: 0x7f070019
			public const int text = 2131165209;
			
			// aapt resource value: 0x7f07001a
			public const int text2 = 2131165210;
			
			// aapt resource value: 0x7f07006b
			public const int textSpacerNoButtons = 2131165291;
			
			// aapt resource value: 0x7f07006a
			public const int textSpacerNoTitle = 2131165290;
			
			// aapt resource value: 0x7f0700c6
			public const int text_input_password_toggle = 2131165382;
			
			// aapt resource value: 0x7f070014
			public const int textinput_counter = 2131165204;
			
			// aapt resource value: 0x7f070015
			public const int textinput_error = 2131165205;
			
			// aapt resource value: 0x7f0700c9
			public const int thirdPinCharEntered = 2131165385;
			
			// aapt resource value: 0x7f0700e5
			public const int time = 2131165413;
			
			// aapt resource value: 0x7f070115
			public const int timeTextBox = 2131165461;
			
			// aapt resource value: 0x7f07001b
			public const int title = 2131165211;
			
			// aapt resource value: 0x7f070072
			public const int titleDividerNoCustom = 2131165298;
			
			// aapt resource value: 0x7f0700f1
			public const int titleTextView = 2131165425;
			
			// aapt resource value: 0x7f070070
			public const int title_template = 2131165296;
			
			// aapt resource value: 0x7f0700b3
			public const int toolbar = 2131165363;
			
			// aapt resource value: 0x7f0700fb
			public const int toolbarDeleteButton = 2131165435;
			
			// aapt resource value: 0x7f07010c
			public const int toolbarMenuImageView = 2131165452;
			
			// aapt resource value: 0x7f0700b4
			public const int toolbarSaveButton = 2131165364;
			
			// aapt resource value: 0x7f0700ed
			public const int toolbarTitle = 2131165421;
			
			// aapt resource value: 0x7f0700b5
			public const int toolbarTitleLoginArt = 2131165365;
			
			// aapt resource value: 0x7f07010b
			public const int toolbarTodayImageView = 2131165451;
			
			// aapt resource value: 0x7f0700fa
			public const int toolbarUpButton = 2131165434;
			
			// aapt resource value: 0x7f07003f
			public const int top = 2131165247;
			
			// aapt resource value: 0x7f07006f
			public const int topPanel = 2131165295;
			
			// aapt resource value: 0x7f070123
			public const int totalWorkTimeTextView = 2131165475;
			
			// aapt resource value: 0x7f0700bd
			public const int touch_outside = 2131165373;
			
			// aapt resource value: 0x7f07011c
			public const int trackingStatusNotOkExplanationTextView = 2131165468;
			
			// aapt resource value: 0x7f07000f
			public const int transition_current_scene = 2131165199;
			
			// aapt resource value: 0x7f070010
			public const int transition_layout_save = 2131165200;
			
			// aapt resource value: 0x7f070011
			public const int transition_position = 2131165201;
			
			// aapt resource value: 0x7f070012
			public const int transition_scene_layoutid_cache = 2131165202;
			
			// aapt resource value: 0x7f070013
			public const int transition_transform = 2131165203;
			
			// aapt resource value: 0x7f07002e
			public const int uniform = 2131165230;
			
			// aapt resource value: 0x7f070009
			public const int up = 2131165193;
			
			// aapt resource value: 0x7f070027
			public const int useLogo = 2131165223;
			
			// aapt resource value: 0x7f0700d1
			public const int userEditText = 2131165393;
			
			// aapt resource value: 0x7f0700ef
			public const int userTextView = 2131165423;
			
			// aapt resource value: 0x7f0700f0
			public const int versionTextView = 2131165424;
			
			// aapt resource value: 0x7f070016
			public const int view_offset_helper = 2131165206;
			
			// aapt resource value: 0x7f070128
			public const int visible = 2131165480;
			
			// aapt resource value: 0x7f070101
			public const int vonEditText = 2131165441;
			
			// aapt resource value: 0x7f070100
			public const int vonLabel = 2131165440;
			
			// aapt resource value: 0x7f0700f3
			public const int webView = 2131165427;
			
			// aapt resource value: 0x7f07003d
			public const int withText = 2131165245;
			
			// aapt resource value: 0x7f07010a
			public const int workingTimeCommentTextView = 2131165450;
			
			// aapt resource value: 0x7f070118
			public const int workplaceTextBox = 2131165464;
			
			// aapt resource value: 0x7f07002f
			public const int wrap_content = 2131165231;
			
			// aapt resource value: 0x7f07012f
			public const int Change_Password_Repeat_Input = 2131165487;
			
			// aapt resource value: 0x7f070130
			public const int Change_Password_Title_Label = 2131165488;
			
			// aapt resource value: 0x7f070131
			public const int ImgToolbar_Back = 2131165489;
			
			// aapt resource value: 0x7f070132
			public const int Main_Toolbar = 2131165490;
			
			// aapt resource value: 0x7f070133
			public const int MenuLogout = 2131165491;
			
			// aapt resource value: 0x7f070134
			public const int TxtMessage = 2131165492;
			
			// aapt resource value: 0x7f070135
			public const int TxtTitle = 2131165493;
			
			// aapt resource value: 0x7f070136
			public const int TxtToolbar_Title = 2131165494;
			
			// aapt resource value: 0x7f070137
			public const int abscence_time = 2131165495;
			
			// aapt resource value: 0x7f070138
			public const int abscencetime_comment = 2131165496;
			
			// aapt resource value: 0x7f070139
			public const int absence_type_spinner = 2131165497;
			
			// aapt resource value: 0x7f07013a
			public const int break_duration_30m = 2131165498;
			
			// aapt resource value: 0x7f07013b
			public const int break_duration_45m = 2131165499;
			
			// aapt resource value: 0x7f07013c
			public const int break_duration_60m = 2131165500;
			
			// aapt resource value: 0x7f07013d
			public const int break_time = 2131165501;
			
			// aapt resource value: 0x7f07013e
			public const int break_time_label = 2131165502;
			
			// aapt resource value: 0x7f07013f
			public const int calendar_view = 2131165503;
			
			// aapt resource value: 0x7f070140
			public const int edittext = 2131165504;
			
			// aapt resource value: 0x7f070141
			public const int fallback_text = 2131165505;
			
			// aapt resource value: 0x7f070142
			public const int horizontal_dateTime_day = 2131165506;
			
			// aapt resource value: 0x7f070143
			public const int horizontal_dateTime_dayOfWeek = 2131165507;
			
			// aapt resource value: 0x7f070144
			public const int navigation_icon = 2131165508;
			
			// aapt resource value: 0x7f070145
			public const int save_button = 2131165509;
			
			// aapt resource value: 0x7f070146
			public const int testingToolbar = 2131165510;
			
			// aapt resource value: 0x7f070147
			public const int time_detail_list_view = 2131165511;
			
			// aapt resource value: 0x7f070148
			public const int toolbarSettingsButton = 2131165512;
			
			// aapt resource value: 0x7f070149
			public const int toolbarTodayDateIcon = 2131165513;
			
			// aapt resource value: 0x7f07014a
			public const int viewPager = 2131165514;
			
			// aapt resource value: 0x7f07014b
			public const int work_time_from = 2131165515;
			
			// aapt resource value: 0x7f07014c
			public const int work_time_from_label = 2131165516;
			
			// aapt resource value: 0x7f07014d
			public const int work_time_gestempelt = 2131165517;
			
			// aapt resource value: 0x7f07014e
			public const int work_time_gestempelt_label = 2131165518;
			
			// aapt resource value: 0x7f07014f
			public const int work_time_till = 2131165519;
			
			// aapt resource value: 0x7f070150
			public const int work_time_till_label = 2131165520;
			
			// aapt resource value: 0x7f070151
			public const int work_time_total = 2131165521;
			
			// aapt resource value: 0x7f070152
			public const int worktime_comment = 2131165522;
			
			// aapt resource value: 0x7f070153
			public const int projectTextBox = 2131165523;
			
			// aapt resource value: 0x7f070154
			public const int statusTextBox = 2131165524;
			
			/// <summary>
			/// Reading one of the constants above does not run this constructor, since const values
			/// are copied into the caller at compile time. It runs only when the class itself is
			/// initialised at run time.
			/// </summary>
			static Id() {
				// Asks the Android runtime to update resource id values. Every nested class here
				// makes the same call, so it happens whichever of them is initialised first.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// Private so the class cannot be created from outside. It exists only to hold
			/// constants.
			/// </summary>
			private Id() {
			}
		}
		
		/// <summary>
		/// Ids of integer resources, not the integers themselves. The actual value must be read
		/// through Resources.GetInteger. For example, cancel_button_image_alpha is the id
		/// 2131492866, not an alpha amount.
		/// </summary>
		public class Integer {
			
			// aapt resource value: 0x7f0c0000
			public const int abc_config_activityDefaultDur = 2131492864;
			
			// aapt resource value: 0x7f0c0001
			public const int abc_config_activityShortDur = 2131492865;
			
			// aapt resource value: 0x7f0c0005
			public const int app_bar_elevation_anim_duration = 2131492869;
			
			// aapt resource value: 0x7f0c000a
			public const int app_unlock_enter_button0_text = 2131492874;
			
			// aapt resource value: 0x7f0c000b
			public const int app_unlock_enter_button1_text = 2131492875;
			
			// aapt resource value: 0x7f0c000c
			public const int app_unlock_enter_button2_text = 2131492876;
			
			// aapt resource value: 0x7f0c000d
			public const int app_unlock_enter_button3_text = 2131492877;
			
			// aapt resource value: 0x7f0c000e
			public const int app_unlock_enter_button4_text = 2131492878;
			
			// aapt resource value: 0x7f0c000f
			public const int app_unlock_enter_button5_text = 2131492879;
			
			// aapt resource value: 0x7f0c0010
			public const int app_unlock_enter_button6_text = 2131492880;
			
			// aapt resource value: 0x7f0c0011
			public const int app_unlock_enter_button7_text = 2131492881;
			
			// aapt resource value: 0x7f0c0012
			public const int app_unlock_enter_button8_text = 2131492882;
			
			// aapt resource value: 0x7f0c0013
			public const int app_unlock_enter_button9_text = 2131492883;
			
			// aapt resource value: 0x7f0c0006
			public const int bottom_sheet_slide_duration = 2131492870;
			
			// aapt resource value: 0x7f0c0002
			public const int cancel_button_image_alpha = 2131492866;
			
			// aapt resource value: 0x7f0c0003
			public const int config_tooltipAnimTime = 2131492867;
			
			// aapt resource value: 0x7f0c0004
			public const int design_snackbar_text_max_lines = 2131492868;
			
			// aapt resource value: 0x7f0c0007
			public const int hide_password_duration = 2131492871;
			
			// aapt resource value: 0x7f0c0008
			public const int show_password_duration = 2131492872;
			
			// aapt resource value: 0x7f0c0009
			public const int status_bar_notification_info_maxnum = 2131492873;
			
			// aapt resource value: 0x7f0c0014
			public const int time_tracking_view_listitem_clock_max_length = 2131492884;
			
			/// <summary>
			/// Same rule as in Id: reading a constant does not run this constructor.
			/// </summary>
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// Private so the class cannot be created from outside. It exists only to hold
			/// constants.
			/// </summary>
			private Integer() {
			}
		}
		
		/// <summary>
		/// Layout ids for SetContentView or a layout inflater. For example, LoginView is
		/// 2130903090, shown in its comment as 0x7f030032. The name must match the layout file the
		/// id was generated for.
		/// </summary>
		public class Layout {
			
			// aapt resource value: 0x7f030000
			public const int abc_action_bar_title_item = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int abc_action_bar_up_container = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int abc_action_bar_view_list_nav_layout = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int abc_action_menu_item_layout = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int abc_action_menu_layout = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int abc_action_mode_bar = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int abc_action_mode_close_item_material = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int abc_activity_chooser_view = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int abc_activity_chooser_view_list_item = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int abc_alert_dialog_button_bar_material = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int abc_alert_dialog_material = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int abc_alert_dialog_title_material = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int abc_dialog_title_material = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int abc_expanded_menu_layout = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int abc_list_menu_item_checkbox = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int abc_list_menu_item_icon = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int abc_list_menu_item_layout = 2130903056;
			
			// aapt resource value: 0x7f030011
			public const int abc_list_menu_item_radio = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int abc_popup_menu_header_item_layout = 2130903058;
			
			// aapt resource value: 0x7f030013
			public const int abc_popup_menu_item_layout = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int abc_screen_content_include = 2130903060;
			
			// aapt resource value: 0x7f030015
			public const int abc_screen_simple = 2130903061;
			
			// aapt resource value: 0x7f030016
			public const int abc_screen_simple_overlay_action_mode = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int abc_screen_toolbar = 2130903063;
			
			// aapt resource value: 0x7f030018
			public const int abc_search_dropdown_item_icons_2line = 2130903064;
			
			// aapt resource value: 0x7f030019
			public const int abc_search_view = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int abc_select_dialog_material = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public const int AbscenceTimeView = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public const int AlertInputDefault = 2130903068;
			
			// aapt resource value: 0x7f03001d
			public const int AppUnlockPinConfirmView = 2130903069;
			
			// aapt resource value: 0x7f03001e
			public const int AppUnlockPinView = 2130903070;
			
			// aapt resource value: 0x7f03001f
			public const int AppUnlockView = 2130903071;
			
			// aapt resource value: 0x7f030020
			public const int ChangePasswordView = 2130903072;
			
			// aapt resource value: 0x7f030021
			public const int design_bottom_navigation_item = 2130903073;
			
			// aapt resource value: 0x7f030022
			public const int design_bottom_sheet_dialog = 2130903074;
			
			// aapt resource value: 0x7f030023
			public const int design_layout_snackbar = 2130903075;
			
			// aapt resource value: 0x7f030024
			public const int design_layout_snackbar_include = 2130903076;
			
			// aapt resource value: 0x7f030025
			public const int design_layout_tab_icon = 2130903077;
			
			// aapt resource value: 0x7f030026
			public const int design_layout_tab_text = 2130903078;
			
			// aapt resource value: 0x7f030027
			public const int design_menu_item_action_area = 2130903079;
			
			// aapt resource value: 0x7f030028
			public const int design_navigation_item = 2130903080;
			
			// aapt resource value: 0x7f030029
			public const int design_navigation_item_header = 2130903081;
			
			// aapt resource value: 0x7f03002a
			public const int design_navigation_item_separator = 2130903082;
			
			// aapt resource value: 0x7f03002b
			public const int design_navigation_item_subheader = 2130903083;
			
			// aapt resource value: 0x7f03002c
			public const int design_navigation_menu = 2130903084;
			
			// aapt resource value: 0x7f03002d
			public const int design_navigation_menu_item = 2130903085;
			
			// aapt resource value: 0x7f03002e
			public const int design_text_input_password_icon = 2130903086;
			
			// aapt resource value: 0x7f03002f
			public const int EnterPinCountVisualizationWidget = 2130903087;
			
			// aapt resource value: 0x7f030030
			public const int HorizontalDateListViewItem = 2130903088;
			
			// aapt resource value: 0x7f030031
			public const int IncompatibleAppVersionView = 2130903089;
			
			// aapt resource value: 0x7f030032
			public const int LoginView = 2130903090;
			
			// aapt resource value: 0x7f030033
			public const int NMFingerprintAuthenticationDialogFragment = 2130903091;
			
			// aapt resource value: 0x7f030034
			public const int notification_action = 2130903092;
			
			// aapt resource value: 0x7f030035
			public const int notification_action_tombstone = 2130903093;
			
			// aapt resource value: 0x7f030036
			public const int notification_media_action = 2130903094;
			
			// aapt resource value: 0x7f030037
			public const int notification_media_cancel_action = 2130903095;
			
			// aapt resource value: 0x7f030038
			public const int notification_template_big_media = 2130903096;
			
			// aapt resource value: 0x7f030039
			public const int notification_template_big_media_custom = 2130903097;
			
			// aapt resource value: 0x7f03003a
			public const int notification_template_big_media_narrow = 2130903098;
			
			// aapt resource value: 0x7f03003b
			public const int notification_template_big_media_narrow_custom = 2130903099;
			
			// aapt resource value: 0x7f03003c
			public const int notification_template_custom_big = 2130903100;
			
			// aapt resource value: 0x7f03003d
			public const int notification_template_icon_group = 2130903101;
			
			// aapt resource value: 0x7f03003e
			public const int notification_template_lines_media = 2130903102;
			
			// aapt resource value: 0x7f03003f
			public const int notification_template_media = 2130903103;
			
			// aapt resource value: 0x7f030040
			public const int notification_template_media_custom = 2130903104;
			
			// aapt resource value: 0x7f030041
			public const int notification_template_part_chronometer = 2130903105;
			
			// aapt resource value: 0x7f030042
			public const int notification_template_part_time = 2130903106;
			
			// aapt resource value: 0x7f030043
			public const int select_dialog_item_material = 2130903107;
			
			// aapt resource value: 0x7f030044
			public const int select_dialog_multichoice_material = 2130903108;
			
			// aapt resource value: 0x7f030045
			public const int select_dialog_singlechoice_material = 2130903109;
			
			// aapt resource value: 0x7f030046
			public const int SettingsView = 2130903110;
			
			// aapt resource value: 0x7f030047
			public const int SettingsViewListItem = 2130903111;
			
			// aapt resource value: 0x7f030048
			public const int spinneritemlayoutwithdropdowndrawable = 2130903112;
			
			// aapt resource value: 0x7f030049
			public const int spinneritemlayoutwithoutdropdowndrawable = 2130903113;
			
			// aapt resource value: 0x7f03004a
			public const int SplashScreen = 2130903114;
			
			// aapt resource value: 0x7f03004b
			public const int support_simple_spinner_dropdown_item = 2130903115;
			
			// aapt resource value: 0x7f03004c
			public const int TermsOfServiceView = 2130903116;
			
			// aapt resource value: 0x7f03004d
			public const int TimeSpanPickerDialogFragment = 2130903117;
			
			// aapt resource value: 0x7f03004e
			public const int TimeTrackingEditView = 2130903118;
			
			// aapt resource value: 0x7f03004f
			public const int TimeTrackingReadonlyView = 2130903119;
			
			// aapt resource value: 0x7f030050
			public const int TimeTrackingView = 2130903120;
			
			// aapt resource value: 0x7f030051
			public const int TimeTrackingViewListItem = 2130903121;
			
			// aapt resource value: 0x7f030052
			public const int tooltip = 2130903122;
			
			// aapt resource value: 0x7f030053
			public const int WorkTimeView = 2130903123;
			
			// aapt resource value: 0x7f030054
			public const int ChangePasswordViewLayout = 2130903124;
			
			// aapt resource value: 0x7f030055
			public const int HorizontalListViewItemLayout = 2130903125;
			
			// aapt resource value: 0x7f030056
			public const int SettingsViewLayout = 2130903126;
			
			// aapt resource value: 0x7f030057
			public const int TextInputAlertView = 2130903127;
			
			// aapt resource value: 0x7f030058
			public const int time_tracking_edit_view_abscencetime = 2130903128;
			
			// aapt resource value: 0x7f030059
			public const int time_tracking_edit_view_worktime = 2130903129;
			
			// aapt resource value: 0x7f03005a
			public const int time_tracking_view = 2130903130;
			
			/// <summary>
			/// Same rule as in Id: reading a constant does not run this constructor.
			/// </summary>
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// Private so the class cannot be created from outside. It exists only to hold
			/// constants.
			/// </summary>
			private Layout() {
			}
		}
		
		/// <summary>
		/// Menu resource ids, passed to a menu inflater when a screen builds its options menu.
		/// </summary>
		public class Menu {
			
			// aapt resource value: 0x7f0d0000
			public const int settingsview_menu = 2131558400;
			
			// aapt resource value: 0x7f0d0001
			public const int timetrackingeditview_menu = 2131558401;
			
			// aapt resource value: 0x7f0d0002
			public const int timetrackingview_menu = 2131558402;
			
			/// <summary>
			/// Same rule as in Id: reading a constant does not run this constructor.
			/// </summary>
			static Menu() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// Private so the class cannot be created from outside. It exists only to hold
			/// constants.
			/// </summary>
			private Menu() {
			}
		}
	}
}
#pragma warning restore 1591
