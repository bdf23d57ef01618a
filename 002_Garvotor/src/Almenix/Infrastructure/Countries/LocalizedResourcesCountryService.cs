/*
 * Serves a fixed, in-code list of countries as UniRx observables. Each instance builds its list in
 * a field initializer, and that builder also writes the static globalCountry. As a result,
 * GetDefault returns the first entry of the list built by the most recently constructed instance.
 * GetAll streams the whole list and Find filters that same stream by id. Neither caches a result,
 * so each subscription walks the list again.
 */
using System.Collections.Generic;
using Almenix.Core.Domain.Countries;
using Almenix.Utils;
using static SocialModule.Core.Infraestructure.Utils.StringExtensions;
using UniRx;

namespace Almenix.Infrastructure.Countries
{
    /// <summary>
    /// Nothing adds or removes entries after construction, so every method sees the same order. The
    /// entry held in globalCountry comes first, followed by the two-letter codes in alphabetical
    /// order.
    /// </summary>
    public class LocalizedResourcesCountryService : CountryService
    {
        /// <summary>
        /// Filled by the static Inititialize through a field initializer, which runs before any
        /// constructor body. So globalCountry is already assigned before any method on this
        /// instance can run.
        /// </summary>
        private readonly List<Country> countries = Inititialize();
        /// <summary>
        /// Static, so it is shared by every instance and overwritten each time an instance is
        /// constructed. It always refers to the first entry of the newest instance's list, which is
        /// a different Country object from the first entry of any older instance's list.
        /// </summary>
        private static Country globalCountry;
        public UniRx.IObservable<Country> GetAll()
        {
            // Each subscription enumerates the list from the start, emits every country in order
            // with the gx entry first, then completes. The list itself is never handed out, so
            // callers cannot change it through this method.
            return countries.ToObservable();
        }

        public UniRx.IObservable<Country> Find(string id)
        {
            // Reuses the GetAll stream and keeps only entries whose Id passes EqualsIgnoreCase
            // against the requested id. The result can be empty: an unknown id completes without
            // emitting anything and, unlike the emblem lookup, does not fall back to the default.
            return countries.ToObservable().Where(country => country.Id.EqualsIgnoreCase(id));
        }

        public UniRx.IObservable<Country> GetDefault()
        {
            // Observable.Return reads globalCountry at the moment GetDefault is called, so the
            // stream emits that single Country and completes. If another instance is constructed
            // later, streams obtained earlier keep the old object, while later calls get the new
            // one.
            return Observable.Return(globalCountry);
        }

        /// <summary>
        /// Called once per instance, from the field initializer. It must assign globalCountry
        /// before building the list, because that same object is then placed as the list's first
        /// element. That shared reference is what lets the value from GetDefault also appear in
        /// GetAll and in the result of Find("gx").
        /// </summary>
        private static List<Country> Inititialize()
        {
            // Every Country here takes as its second argument the text "TID_country_" followed by
            // the same code as its first argument, so each code and its key stay paired in that
            // shape.
            globalCountry = new Country("gx", "TID_country_gx");
            // The order of this initializer is the order GetAll and Find emit in: the default
            // entry first, then the codes alphabetically. Reordering or inserting entries changes
            // what subscribers receive first, and a consumer taking only the first emitted country
            // gets the default entry.
            return new List<Country>()
            {
                globalCountry,
                new Country("ad", "TID_country_ad"), new Country("ae", "TID_country_ae"), new Country("af", "TID_country_af"), new Country("ag", "TID_country_ag"), new Country("ai", "TID_country_ai"), new Country("al", "TID_country_al"), new Country("am", "TID_country_am"), new Country("an", "TID_country_an"), new Country("ao", "TID_country_ao"), new Country("aq", "TID_country_aq"), new Country("ar", "TID_country_ar"), new Country("as", "TID_country_as"), new Country("at", "TID_country_at"), new Country("au", "TID_country_au"), new Country("aw", "TID_country_aw"), new Country("ax", "TID_country_ax"), new Country("az", "TID_country_az"), new Country("ba", "TID_country_ba"), new Country("bb", "TID_country_bb"), new Country("bd", "TID_country_bd"), new Country("be", "TID_country_be"), new Country("bf", "TID_country_bf"), new Country("bg", "TID_country_bg"), new Country("bh", "TID_country_bh"), new Country("bi", "TID_country_bi"), new Country("bj", "TID_country_bj"), new Country("bl", "TID_country_bl"), new Country("bm", "TID_country_bm"), new Country("bn", "TID_country_bn"), new Country("bo", "TID_country_bo"), new Country("bq", "TID_country_bq"), new Country("br", "TID_country_br"), new Country("bs", "TID_country_bs"), new Country("bt", "TID_country_bt"), new Country("bv", "TID_country_bv"), new Country("bw", "TID_country_bw"), new Country("by", "TID_country_by"), new Country("bz", "TID_country_bz"), new Country("ca", "TID_country_ca"), new Country("cc", "TID_country_cc"), new Country("cd", "TID_country_cd"), new Country("cf", "TID_country_cf"), new Country("cg", "TID_country_cg"), new Country("ch", "TID_country_ch"), new Country("ci", "TID_country_ci"), new Country("ck", "TID_country_ck"), new Country("cl", "TID_country_cl"), new Country("cm", "TID_country_cm"), new Country("cn", "TID_country_cn"), new Country("co", "TID_country_co"), new Country("cr", "TID_country_cr"), new Country("ct", "TID_country_ct"), new Country("cu", "TID_country_cu"), new Country("cv", "TID_country_cv"), new Country("cw", "TID_country_cw"), new Country("cx", "TID_country_cx"), new Country("cy", "TID_country_cy"), new Country("cz", "TID_country_cz"), new Country("de", "TID_country_de"), new Country("dj", "TID_country_dj"), new Country("dk", "TID_country_dk"), new Country("dm", "TID_country_dm"), new Country("do", "TID_country_do"), new Country("dz", "TID_country_dz"), new Country("ec", "TID_country_ec"), new Country("ee", "TID_country_ee"), new Country("eg", "TID_country_eg"), new Country("eh", "TID_country_eh"), new Country("er", "TID_country_er"), new Country("es", "TID_country_es"), new Country("et", "TID_country_et"), new Country("fi", "TID_country_fi"), new Country("fj", "TID_country_fj"), new Country("fk", "TID_country_fk"), new Country("fm", "TID_country_fm"), new Country("fo", "TID_country_fo"), new Country("fr", "TID_country_fr"), new Country("ga", "TID_country_ga"), new Country("gb", "TID_country_gb"), new Country("gd", "TID_country_gd"), new Country("ge", "TID_country_ge"), new Country("gf", "TID_country_gf"), new Country("gg", "TID_country_gg"), new Country("gh", "TID_country_gh"), new Country("gi", "TID_country_gi"), new Country("gl", "TID_country_gl"), new Country("gm", "TID_country_gm"), new Country("gn", "TID_country_gn"), new Country("gp", "TID_country_gp"), new Country("gq", "TID_country_gq"), new Country("gr", "TID_country_gr"), new Country("gs", "TID_country_gs"), new Country("gt", "TID_country_gt"), new Country("gu", "TID_country_gu"), new Country("gw", "TID_country_gw"), new Country("gy", "TID_country_gy"), new Country("hk", "TID_country_hk"), new Country("hm", "TID_country_hm"), new Country("hn", "TID_country_hn"), new Country("hr", "TID_country_hr"), new Country("ht", "TID_country_ht"), new Country("hu", "TID_country_hu"), new Country("id", "TID_country_id"), new Country("ie", "TID_country_ie"), new Country("il", "TID_country_il"), new Country("im", "TID_country_im"), new Country("in", "TID_country_in"), new Country("io", "TID_country_io"), new Country("iq", "TID_country_iq"), new Country("ir", "TID_country_ir"), new Country("is", "TID_country_is"), new Country("it", "TID_country_it"), new Country("je", "TID_country_je"), new Country("jm", "TID_country_jm"), new Country("jo", "TID_country_jo"), new Country("jp", "TID_country_jp"), new Country("ke", "TID_country_ke"), new Country("kg", "TID_country_kg"), new Country("kh", "TID_country_kh"), new Country("ki", "TID_country_ki"), new Country("km", "TID_country_km"), new Country("kn", "TID_country_kn"), new Country("kp", "TID_country_kp"), new Country("kr", "TID_country_kr"), new Country("kw", "TID_country_kw"), new Country("ky", "TID_country_ky"), new Country("kz", "TID_country_kz"), new Country("la", "TID_country_la"), new Country("lb", "TID_country_lb"), new Country("lc", "TID_country_lc"), new Country("li", "TID_country_li"), new Country("lk", "TID_country_lk"), new Country("lr", "TID_country_lr"), new Country("ls", "TID_country_ls"), new Country("lt", "TID_country_lt"), new Country("lu", "TID_country_lu"), new Country("lv", "TID_country_lv"), new Country("ly", "TID_country_ly"), new Country("ma", "TID_country_ma"), new Country("mc", "TID_country_mc"), new Country("md", "TID_country_md"), new Country("me", "TID_country_me"), new Country("mf", "TID_country_mf"), new Country("mg", "TID_country_mg"), new Country("mh", "TID_country_mh"), new Country("mk", "TID_country_mk"), new Country("ml", "TID_country_ml"), new Country("mm", "TID_country_mm"), new Country("mn", "TID_country_mn"), new Country("mo", "TID_country_mo"), new Country("mp", "TID_country_mp"), new Country("mq", "TID_country_mq"), new Country("mr", "TID_country_mr"), new Country("ms", "TID_country_ms"), new Country("mt", "TID_country_mt"), new Country("mu", "TID_country_mu"), new Country("mv", "TID_country_mv"), new Country("mw", "TID_country_mw"), new Country("mx", "TID_country_mx"), new Country("my", "TID_country_my"), new Country("mz", "TID_country_mz"), new Country("na", "TID_country_na"), new Country("nc", "TID_country_nc"), new Country("ne", "TID_country_ne"), new Country("nf", "TID_country_nf"), new Country("ng", "TID_country_ng"), new Country("ni", "TID_country_ni"), new Country("nl", "TID_country_nl"), new Country("no", "TID_country_no"), new Country("np", "TID_country_np"), new Country("nr", "TID_country_nr"), new Country("nu", "TID_country_nu"), new Country("nz", "TID_country_nz"), new Country("om", "TID_country_om"), new Country("pa", "TID_country_pa"), new Country("pe", "TID_country_pe"), new Country("pf", "TID_country_pf"), new Country("pg", "TID_country_pg"), new Country("ph", "TID_country_ph"), new Country("pk", "TID_country_pk"), new Country("pl", "TID_country_pl"), new Country("pm", "TID_country_pm"), new Country("pn", "TID_country_pn"), new Country("pr", "TID_country_pr"), new Country("ps", "TID_country_ps"), new Country("pt", "TID_country_pt"), new Country("pw", "TID_country_pw"), new Country("py", "TID_country_py"), new Country("qa", "TID_country_qa"), new Country("re", "TID_country_re"), new Country("ro", "TID_country_ro"), new Country("rs", "TID_country_rs"), new Country("ru", "TID_country_ru"), new Country("rw", "TID_country_rw"), new Country("sa", "TID_country_sa"), new Country("sb", "TID_country_sb"), new Country("sc", "TID_country_sc"), new Country("sd", "TID_country_sd"), new Country("se", "TID_country_se"), new Country("sg", "TID_country_sg"), new Country("sh", "TID_country_sh"), new Country("si", "TID_country_si"), new Country("sj", "TID_country_sj"), new Country("sk", "TID_country_sk"), new Country("sl", "TID_country_sl"), new Country("sm", "TID_country_sm"), new Country("sn", "TID_country_sn"), new Country("so", "TID_country_so"), new Country("sr", "TID_country_sr"), new Country("ss", "TID_country_ss"), new Country("st", "TID_country_st"), new Country("sv", "TID_country_sv"), new Country("sx", "TID_country_sx"), new Country("sy", "TID_country_sy"), new Country("sz", "TID_country_sz"), new Country("tc", "TID_country_tc"), new Country("td", "TID_country_td"), new Country("tf", "TID_country_tf"), new Country("tg", "TID_country_tg"), new Country("th", "TID_country_th"), new Country("tj", "TID_country_tj"), new Country("tk", "TID_country_tk"), new Country("tl", "TID_country_tl"), new Country("tm", "TID_country_tm"), new Country("tn", "TID_country_tn"), new Country("to", "TID_country_to"), new Country("tr", "TID_country_tr"), new Country("tt", "TID_country_tt"), new Country("tv", "TID_country_tv"), new Country("tw", "TID_country_tw"), new Country("tz", "TID_country_tz"), new Country("ua", "TID_country_ua"), new Country("ug", "TID_country_ug"), new Country("um", "TID_country_um"), new Country("us", "TID_country_us"), new Country("uy", "TID_country_uy"), new Country("uz", "TID_country_uz"), new Country("va", "TID_country_va"), new Country("vc", "TID_country_vc"), new Country("ve", "TID_country_ve"), new Country("vg", "TID_country_vg"), new Country("vi", "TID_country_vi"), new Country("vn", "TID_country_vn"), new Country("vu", "TID_country_vu"), new Country("wf", "TID_country_wf"), new Country("ws", "TID_country_ws"), new Country("ye", "TID_country_ye"), new Country("yt", "TID_country_yt"), new Country("za", "TID_country_za"), new Country("zm", "TID_country_zm"), new Country("zw", "TID_country_zw")
            };
        }
    }
}
