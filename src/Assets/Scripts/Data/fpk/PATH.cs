/*
 * Builds relative asset paths for textures, database tables, tutorial scripts and resource
 * packages, either as fixed strings or by formatting an integer id into a zero-padded file name.
 * DETAIL and ICON sort an id into the porter, rider or item category by its ten-millions digit and
 * hand it to that category's builder. PATH_PACKAGE puts FilePackerManager.RESOURCE_FOLDER in front
 * of the package file name. BANNER_RANKING is the only member holding a value that can change at
 * runtime.
 */
using UnityEngine;

//###############################################

class PATH_TEX
{
	//--------------------------------------------
	public const string WHITE		= "Graphics/Image/white01.png";
	public const string MASK		= "Graphics/Image/mask.png";
    public const string TITLE_BG = "Graphics/bg_menu/tex/title_bg.png";
    public const string LOGIN_BONUS_BG = "Graphics/bg_menu/tex/login_bg.png";

	public const string ICON_REMOVE		= "Graphics/UI/tex/icon_00000001.png";
	public const string ICON_EXTENSION	= "Graphics/UI/tex/icon_00000003.png";
	public const string ICON_EMPTY		= "Graphics/UI/tex/icon_00000004.png";

	//--------------------------------------------
	public const string ICONPARTS		= "Graphics/UI/tex/iconparts.png";
	public const string MENU_COMMON		= "Graphics/UI/tex/common.png";
	public const string MENU_SIDE		= "Graphics/Ss5Res/tex/sidemenu.png";
	public const string WINDOW			= "Graphics/UI/tex/log.png";
	public const string DOWNLOAD		= "Graphics/UI/tex/download.png";

    public const string BANNER_RANKING_DAILY = "Graphics/banner_ranking/tex/ranking_dairy.png";
    /// <summary>
    /// Unlike the other texture paths, this is a static field rather than a const, so code can
    /// assign a new path at runtime and every later reader sees that value.
    /// </summary>
    public static string BANNER_RANKING = "Graphics/banner_ranking/tex/ranking_banner.png";


    //--------------------------------------------
	public static string MENU_BG(int num)
	{
		// The "000" pattern pads to at least three digits without truncating, so 5 gives
		// bg_005.png and 1234 gives bg_1234.png.
		return string.Format("Graphics/bg_menu/tex/bg_{0:000}.png", num);
	}
    public static string MENU_BG(string path)
    {
        // This overload takes a bare name without an extension and appends ".png".
        return string.Format("Graphics/bg_menu/tex/{0}.png", path);
    }

    //--------------------------------------------
    public static string DETAIL_PORTER(int num)
    {
        // Eight-digit padding matches the ids DETAIL dispatches on: 10000123 gives
        // det_porter/tex/10000123.png.
        return string.Format("Graphics/det_porter/tex/{0:00000000}.png", num);
    }

    public static string DETAIL_RIDER(int num)
    {
        return string.Format("Graphics/det_rider/tex/{0:00000000}.png", num);
    }

    public static string DETAIL_ITEM(int num)
    {
        return string.Format("Graphics/det_item/tex/{0:00000000}.png", num);
    }

    //--------------------------------------------
    public static string DETAIL(int num)
    {
        // Integer division by 10,000,000 gives the leading digit of an eight-digit id, so 10000123
        // yields 1 and 20000045 yields 2. Every other result goes to the item folder, including 0
        // for ids below 10,000,000, 3 for 30000000, and negative quotients.
        int type = num / 10000000;

        if (type == 1)
        {
            return DETAIL_PORTER(num);
        }
        else if (type == 2)
        {
            return DETAIL_RIDER(num);
        }

        return DETAIL_ITEM(num);
    }

    //--------------------------------------------
    public static string ICON_PORTER(int num)
	{
		return string.Format("Graphics/icon_porter/tex/icon{0:00000000}.png", num);
	}

	public static string ICON_RIDER(int num)
	{
		// Six-digit padding only affects ids below 1,000,000. An eight-digit rider id such as
		// 20000045 is printed in full as icon20000045.png.
		return string.Format("Graphics/icon_rider/tex/icon{0:000000}.png", num);
	}

	public static string ICON_ITEM(int num)
	{
		return string.Format("Graphics/icon_item/tex/icon{0:000000}.png", num);
	}

	//--------------------------------------------
	public static string ICON(int num)
	{
		// This uses the same leading-digit test as DETAIL, so one id selects its icon and its
		// detail picture from the same category.
		int type = num / 10000000;

		if(type == 1)
		{
			return ICON_PORTER(num);
		}
		else if(type == 2)
		{
			return ICON_RIDER(num);
		}

		return ICON_ITEM(num);
	}
	//--------------------------------------------
	//--------------------------------------------
	//--------------------------------------------
	public static string ICON_ABILITY(int num)
	{
		return string.Format("Graphics/icon_abi/tex/icon{0:000000}.png", num);
	}

	//--------------------------------------------
	public static string PAGE_TITLE(int num)
	{
		// Four-digit padding, so 12 gives pagetitle_0012.png.
		return string.Format("Graphics/pagetitle/tex/pagetitle_{0:0000}.png", num);
	}

	//--------------------------------------------
	//--------------------------------------------
	//--------------------------------------------
	public static string BG_F(int num)
	{
		// BG_F and BG_N differ only in the bgf_/bgn_ prefix, so one number picks a matching pair
		// from the same folder.
		return string.Format("Graphics/map_graphics/bg/tex/bgf_{0:0000}.png", num);
	}

	public static string BG_N(int num)
	{
		return string.Format("Graphics/map_graphics/bg/tex/bgn_{0:0000}.png", num);
	}
	
	public static string MAPCHIP(int num)
	{
		return string.Format("Graphics/map_graphics/chip/tex/chip_{0:0000}.png", num);
	}

	//--------------------------------------------
	public static string BANNER_GACHA(int num)
	{
		return string.Format("Graphics/banner_gacha/tex/{0:0000}.png", num);
	}

    public static string BANNER_GACHA_PORTER(int num)
    {
        // The gacha banner builders all share the banner_gacha folder, told apart only by prefix.
        // For 3, this one returns porter_g_banner_0003.png, while BANNER_GACHA returns plain
        // 0003.png.
        return string.Format("Graphics/banner_gacha/tex/porter_g_banner_{0:0000}.png", num);
    }

    public static string BANNER_GACHA_RIDER(int num)
    {
        return string.Format("Graphics/banner_gacha/tex/rider_g_banner_{0:0000}.png", num);
    }

    public static string BANNER_GACHA_FREE(int num)
    {
        return string.Format("Graphics/banner_gacha/tex/free_g_banner_{0:0000}.png", num);
    }

	public static string BANNER_GACHA_PAIR(int num)
	{
		return string.Format("Graphics/banner_gacha/tex/pair_g_banner_{0:0000}.png", num);
	}

	//--------------------------------------------
	public static string BANNER_STAGE(int num)
	{
		return string.Format("Graphics/banner_stage/tex/{0:0000}.png", num);
	}

    //--------------------------------------------
    public static string BANNER_RANKING_PERIOD(int num)
    {
        // Four-digit padding, so 1 gives ranking_period_0001.png.
        return string.Format("Graphics/banner_ranking/tex/ranking_period_{0:0000}.png", num);
    }

    //--------------------------------------------
    //--------------------------------------------
    //--------------------------------------------
    public static string BG_GACHA(int num)
	{
		// Only two-digit padding here, so 3 gives gacha_bg03.png and 100 gives gacha_bg100.png.
		return string.Format("Graphics/effect_gacha/tex/gacha_bg{0:00}.png", num);
	}
}

//###############################################

class PATH_DB
{
	//--------------------------------------------
	//--------------------------------------------
	//--------------------------------------------
	public const string STAGE_PARAM = "DataBase/stage_param/stage_param.bytes";

	//--------------------------------------------
	//--------------------------------------------
	//--------------------------------------------
	public static string MAP_EVENT(int num)
	{
		// Database files use the .bytes extension with a four-digit number, so 7 gives
		// map_ev0007.bytes.
		return string.Format("DataBase/map_ev/map_ev{0:0000}.bytes", num);
	}

	//--------------------------------------------
	//--------------------------------------------
	//--------------------------------------------
	public static string ITEM_TABLE(int num)
	{
		// This follows the same pattern as MAP_EVENT in the item_table folder, so 15 gives
		// table0015.bytes.
		return string.Format("DataBase/item_table/table{0:0000}.bytes", num);
	}
}

//###############################################

class PATH_SCRIPT
{
	//--------------------------------------------
	//--------------------------------------------
	//--------------------------------------------
	public static string TUTORIAL(int num)
	{
		// Three-digit padding, so 7 gives tutorial_007.bytes.
		return string.Format("Script/tutorial/tutorial_{0:000}.bytes", num);
	}
}

//###############################################

class PATH_PACKAGE
{
	//--------------------------------------------
	//--------------------------------------------
	//--------------------------------------------
	public static string RESOURCE(int num)
	{
		// The folder string is joined with no separator inserted, so the result is RESOURCE_FOLDER
		// followed directly by, for 12, Package00012.dat.
		return FilePackerManager.RESOURCE_FOLDER + string.Format("Package{0:00000}.dat", num);
	}
}
