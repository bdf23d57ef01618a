/*
 * Serves a fixed in-memory country list that the constructor builds, with the default entry placed
 * first. Find streams the entries whose Id matches the given id, compared with EqualsIgnoreCase,
 * and completes without a value when nothing matches. GetDefault emits the default entry once. The
 * default lives in a static field that every construction replaces, while each instance owns its
 * own list.
 */
using System.Collections.Generic;
using UniRx;

namespace SocialModule.Core.Infraestructure.Utils
{
    public class LocalizedResourcesCountryService : CountryService
    {
        /// <summary>
        /// This field is static, so GetDefault on any instance returns the entry created by the
        /// most recent constructor call. Each such entry has the same Id and Name, so they compare
        /// equal under Country.Equals.
        /// </summary>
        private static Country defaultCountry; 
        /// <summary>
        /// Only Inititialize fills this list, and nothing here changes it afterwards. Find iterates
        /// it directly through ToObservable.
        /// </summary>
        private readonly List<Country> countries = new List<Country>();

        public LocalizedResourcesCountryService()
        {
            Inititialize();
        }

        public IObservable<Country> Find(string id)
        {
            // Scans the list in order and emits synchronously on subscribe. For example,
            // Find("fr") checks "gx", "ad", "ae" and onward, emits the "fr" entry, and keeps
            // scanning to the end before it completes, because Where does not stop at the first
            // match.
            return countries.ToObservable().Where(country => country.Id.EqualsIgnoreCase(id));
        }

        public IObservable<Country> GetDefault()
        {
            // The value is captured when GetDefault is called. A later construction of another
            // instance does not change an observable that was already returned.
            return Observable.Return(defaultCountry);
        }

        private void Inititialize()
        {
            defaultCountry = new Country("gx", "TID_country_gx");
            // The same object goes into the static field and into the first list slot. For the
            // most recently built instance, GetDefault and Find("gx") therefore hand out one
            // shared Country.
            countries.Add(defaultCountry);
            // From here on the ids run in strictly ascending order, from "ad" through "zw", and no
            // id is repeated. Keeping new entries in that order makes a gap or duplicate easy to
            // spot, since nothing in this class sorts or deduplicates the list.
            countries.Add(new Country("ad", "TID_country_ad"));
            countries.Add(new Country("ae", "TID_country_ae"));
            countries.Add(new Country("af", "TID_country_af"));
            countries.Add(new Country("ag", "TID_country_ag"));
            countries.Add(new Country("ai", "TID_country_ai"));
            countries.Add(new Country("al", "TID_country_al"));
            countries.Add(new Country("am", "TID_country_am"));
            countries.Add(new Country("an", "TID_country_an"));
            countries.Add(new Country("ao", "TID_country_ao"));
            countries.Add(new Country("aq", "TID_country_aq"));
            countries.Add(new Country("ar", "TID_country_ar"));
            countries.Add(new Country("as", "TID_country_as"));
            countries.Add(new Country("at", "TID_country_at"));
            countries.Add(new Country("au", "TID_country_au"));
            countries.Add(new Country("aw", "TID_country_aw"));
            countries.Add(new Country("ax", "TID_country_ax"));
            countries.Add(new Country("az", "TID_country_az"));
            countries.Add(new Country("ba", "TID_country_ba"));
            countries.Add(new Country("bb", "TID_country_bb"));
            countries.Add(new Country("bd", "TID_country_bd"));
            countries.Add(new Country("be", "TID_country_be"));
            countries.Add(new Country("bf", "TID_country_bf"));
            countries.Add(new Country("bg", "TID_country_bg"));
            countries.Add(new Country("bh", "TID_country_bh"));
            countries.Add(new Country("bi", "TID_country_bi"));
            countries.Add(new Country("bj", "TID_country_bj"));
            countries.Add(new Country("bl", "TID_country_bl"));
            countries.Add(new Country("bm", "TID_country_bm"));
            countries.Add(new Country("bn", "TID_country_bn"));
            countries.Add(new Country("bo", "TID_country_bo"));
            countries.Add(new Country("bq", "TID_country_bq"));
            // Every Name is the text TID_country_ followed by the entry's own id. Find matches on
            // Id only, so a Name that drifted from its id would still be returned and passed on,
            // for example as CountryName through LocationInfo.From.
            countries.Add(new Country("br", "TID_country_br"));
            countries.Add(new Country("bs", "TID_country_bs"));
            countries.Add(new Country("bt", "TID_country_bt"));
            countries.Add(new Country("bv", "TID_country_bv"));
            countries.Add(new Country("bw", "TID_country_bw"));
            countries.Add(new Country("by", "TID_country_by"));
            countries.Add(new Country("bz", "TID_country_bz"));
            countries.Add(new Country("ca", "TID_country_ca"));
            countries.Add(new Country("cc", "TID_country_cc"));
            countries.Add(new Country("cd", "TID_country_cd"));
            countries.Add(new Country("cf", "TID_country_cf"));
            countries.Add(new Country("cg", "TID_country_cg"));
            countries.Add(new Country("ch", "TID_country_ch"));
            countries.Add(new Country("ci", "TID_country_ci"));
            countries.Add(new Country("ck", "TID_country_ck"));
            countries.Add(new Country("cl", "TID_country_cl"));
            countries.Add(new Country("cm", "TID_country_cm"));
            countries.Add(new Country("cn", "TID_country_cn"));
            countries.Add(new Country("co", "TID_country_co"));
            countries.Add(new Country("cr", "TID_country_cr"));
            countries.Add(new Country("ct", "TID_country_ct"));
            countries.Add(new Country("cu", "TID_country_cu"));
            countries.Add(new Country("cv", "TID_country_cv"));
            countries.Add(new Country("cw", "TID_country_cw"));
            countries.Add(new Country("cx", "TID_country_cx"));
            countries.Add(new Country("cy", "TID_country_cy"));
            countries.Add(new Country("cz", "TID_country_cz"));
            countries.Add(new Country("de", "TID_country_de"));
            countries.Add(new Country("dj", "TID_country_dj"));
            countries.Add(new Country("dk", "TID_country_dk"));
            countries.Add(new Country("dm", "TID_country_dm"));
            countries.Add(new Country("do", "TID_country_do"));
            countries.Add(new Country("dz", "TID_country_dz"));
            countries.Add(new Country("ec", "TID_country_ec"));
            countries.Add(new Country("ee", "TID_country_ee"));
            countries.Add(new Country("eg", "TID_country_eg"));
            countries.Add(new Country("eh", "TID_country_eh"));
            countries.Add(new Country("er", "TID_country_er"));
            countries.Add(new Country("es", "TID_country_es"));
            countries.Add(new Country("et", "TID_country_et"));
            // Every id is two lowercase letters, and together with the ascending order this means
            // no two entries share an id.
            countries.Add(new Country("fi", "TID_country_fi"));
            countries.Add(new Country("fj", "TID_country_fj"));
            countries.Add(new Country("fk", "TID_country_fk"));
            countries.Add(new Country("fm", "TID_country_fm"));
            countries.Add(new Country("fo", "TID_country_fo"));
            countries.Add(new Country("fr", "TID_country_fr"));
            countries.Add(new Country("ga", "TID_country_ga"));
            countries.Add(new Country("gb", "TID_country_gb"));
            countries.Add(new Country("gd", "TID_country_gd"));
            countries.Add(new Country("ge", "TID_country_ge"));
            countries.Add(new Country("gf", "TID_country_gf"));
            countries.Add(new Country("gg", "TID_country_gg"));
            countries.Add(new Country("gh", "TID_country_gh"));
            countries.Add(new Country("gi", "TID_country_gi"));
            countries.Add(new Country("gl", "TID_country_gl"));
            countries.Add(new Country("gm", "TID_country_gm"));
            countries.Add(new Country("gn", "TID_country_gn"));
            countries.Add(new Country("gp", "TID_country_gp"));
            countries.Add(new Country("gq", "TID_country_gq"));
            countries.Add(new Country("gr", "TID_country_gr"));
            countries.Add(new Country("gs", "TID_country_gs"));
            countries.Add(new Country("gt", "TID_country_gt"));
            countries.Add(new Country("gu", "TID_country_gu"));
            countries.Add(new Country("gw", "TID_country_gw"));
            countries.Add(new Country("gy", "TID_country_gy"));
            countries.Add(new Country("hk", "TID_country_hk"));
            countries.Add(new Country("hm", "TID_country_hm"));
            countries.Add(new Country("hn", "TID_country_hn"));
            countries.Add(new Country("hr", "TID_country_hr"));
            countries.Add(new Country("ht", "TID_country_ht"));
            countries.Add(new Country("hu", "TID_country_hu"));
            countries.Add(new Country("id", "TID_country_id"));
            countries.Add(new Country("ie", "TID_country_ie"));
            countries.Add(new Country("il", "TID_country_il"));
            countries.Add(new Country("im", "TID_country_im"));
            // An id that matches no entry makes Find complete without emitting. A caller that
            // wants the default in that case can chain SwitchIfEmpty(() => GetDefault()) from
            // ListExtensions, which subscribes to the fallback only when the result is empty.
            countries.Add(new Country("in", "TID_country_in"));
            countries.Add(new Country("io", "TID_country_io"));
            countries.Add(new Country("iq", "TID_country_iq"));
            countries.Add(new Country("ir", "TID_country_ir"));
            countries.Add(new Country("is", "TID_country_is"));
            countries.Add(new Country("it", "TID_country_it"));
            countries.Add(new Country("je", "TID_country_je"));
            countries.Add(new Country("jm", "TID_country_jm"));
            countries.Add(new Country("jo", "TID_country_jo"));
            countries.Add(new Country("jp", "TID_country_jp"));
            countries.Add(new Country("ke", "TID_country_ke"));
            countries.Add(new Country("kg", "TID_country_kg"));
            countries.Add(new Country("kh", "TID_country_kh"));
            countries.Add(new Country("ki", "TID_country_ki"));
            countries.Add(new Country("km", "TID_country_km"));
            countries.Add(new Country("kn", "TID_country_kn"));
            countries.Add(new Country("kp", "TID_country_kp"));
            countries.Add(new Country("kr", "TID_country_kr"));
            countries.Add(new Country("kw", "TID_country_kw"));
            countries.Add(new Country("ky", "TID_country_ky"));
            countries.Add(new Country("kz", "TID_country_kz"));
            countries.Add(new Country("la", "TID_country_la"));
            countries.Add(new Country("lb", "TID_country_lb"));
            countries.Add(new Country("lc", "TID_country_lc"));
            countries.Add(new Country("li", "TID_country_li"));
            countries.Add(new Country("lk", "TID_country_lk"));
            countries.Add(new Country("lr", "TID_country_lr"));
            countries.Add(new Country("ls", "TID_country_ls"));
            countries.Add(new Country("lt", "TID_country_lt"));
            countries.Add(new Country("lu", "TID_country_lu"));
            countries.Add(new Country("lv", "TID_country_lv"));
            countries.Add(new Country("ly", "TID_country_ly"));
            // Each constructor call allocates all of these Country objects again for its own list.
            // Two service instances therefore never share list entries; they share only the static
            // default reference.
            countries.Add(new Country("ma", "TID_country_ma"));
            countries.Add(new Country("mc", "TID_country_mc"));
            countries.Add(new Country("md", "TID_country_md"));
            countries.Add(new Country("me", "TID_country_me"));
            countries.Add(new Country("mf", "TID_country_mf"));
            countries.Add(new Country("mg", "TID_country_mg"));
            countries.Add(new Country("mh", "TID_country_mh"));
            countries.Add(new Country("mk", "TID_country_mk"));
            countries.Add(new Country("ml", "TID_country_ml"));
            countries.Add(new Country("mm", "TID_country_mm"));
            countries.Add(new Country("mn", "TID_country_mn"));
            countries.Add(new Country("mo", "TID_country_mo"));
            countries.Add(new Country("mp", "TID_country_mp"));
            countries.Add(new Country("mq", "TID_country_mq"));
            countries.Add(new Country("mr", "TID_country_mr"));
            countries.Add(new Country("ms", "TID_country_ms"));
            countries.Add(new Country("mt", "TID_country_mt"));
            countries.Add(new Country("mu", "TID_country_mu"));
            countries.Add(new Country("mv", "TID_country_mv"));
            countries.Add(new Country("mw", "TID_country_mw"));
            countries.Add(new Country("mx", "TID_country_mx"));
            countries.Add(new Country("my", "TID_country_my"));
            countries.Add(new Country("mz", "TID_country_mz"));
            countries.Add(new Country("na", "TID_country_na"));
            countries.Add(new Country("nc", "TID_country_nc"));
            countries.Add(new Country("ne", "TID_country_ne"));
            countries.Add(new Country("nf", "TID_country_nf"));
            countries.Add(new Country("ng", "TID_country_ng"));
            countries.Add(new Country("ni", "TID_country_ni"));
            countries.Add(new Country("nl", "TID_country_nl"));
            countries.Add(new Country("no", "TID_country_no"));
            countries.Add(new Country("np", "TID_country_np"));
            countries.Add(new Country("nr", "TID_country_nr"));
            countries.Add(new Country("nu", "TID_country_nu"));
            countries.Add(new Country("nz", "TID_country_nz"));
            countries.Add(new Country("om", "TID_country_om"));
            // A new country needs only another Add here, because Find sees every entry in the
            // list. A repeated Id would make Find emit one value per copy for a single lookup.
            countries.Add(new Country("pa", "TID_country_pa"));
            countries.Add(new Country("pe", "TID_country_pe"));
            countries.Add(new Country("pf", "TID_country_pf"));
            countries.Add(new Country("pg", "TID_country_pg"));
            countries.Add(new Country("ph", "TID_country_ph"));
            countries.Add(new Country("pk", "TID_country_pk"));
            countries.Add(new Country("pl", "TID_country_pl"));
            countries.Add(new Country("pm", "TID_country_pm"));
            countries.Add(new Country("pn", "TID_country_pn"));
            countries.Add(new Country("pr", "TID_country_pr"));
            countries.Add(new Country("ps", "TID_country_ps"));
            countries.Add(new Country("pt", "TID_country_pt"));
            countries.Add(new Country("pw", "TID_country_pw"));
            countries.Add(new Country("py", "TID_country_py"));
            countries.Add(new Country("qa", "TID_country_qa"));
            countries.Add(new Country("re", "TID_country_re"));
            // Entries keep their insertion order in the List, and Find compares and emits in that
            // order. Nothing reorders the list after Inititialize.
            countries.Add(new Country("ro", "TID_country_ro"));
            countries.Add(new Country("rs", "TID_country_rs"));
            countries.Add(new Country("ru", "TID_country_ru"));
            countries.Add(new Country("rw", "TID_country_rw"));
            countries.Add(new Country("sa", "TID_country_sa"));
            countries.Add(new Country("sb", "TID_country_sb"));
            countries.Add(new Country("sc", "TID_country_sc"));
            countries.Add(new Country("sd", "TID_country_sd"));
            countries.Add(new Country("se", "TID_country_se"));
            countries.Add(new Country("sg", "TID_country_sg"));
            countries.Add(new Country("sh", "TID_country_sh"));
            countries.Add(new Country("si", "TID_country_si"));
            countries.Add(new Country("sj", "TID_country_sj"));
            countries.Add(new Country("sk", "TID_country_sk"));
            countries.Add(new Country("sl", "TID_country_sl"));
            countries.Add(new Country("sm", "TID_country_sm"));
            countries.Add(new Country("sn", "TID_country_sn"));
            countries.Add(new Country("so", "TID_country_so"));
            countries.Add(new Country("sr", "TID_country_sr"));
            countries.Add(new Country("ss", "TID_country_ss"));
            countries.Add(new Country("st", "TID_country_st"));
            countries.Add(new Country("sv", "TID_country_sv"));
            countries.Add(new Country("sx", "TID_country_sx"));
            countries.Add(new Country("sy", "TID_country_sy"));
            countries.Add(new Country("sz", "TID_country_sz"));
            // Country.Equals compares Id case-sensitively, unlike the EqualsIgnoreCase call in
            // Find. A Country built elsewhere with "FR" is therefore not Equals to the "fr" entry
            // here.
            countries.Add(new Country("tc", "TID_country_tc"));
            countries.Add(new Country("td", "TID_country_td"));
            countries.Add(new Country("tf", "TID_country_tf"));
            countries.Add(new Country("tg", "TID_country_tg"));
            countries.Add(new Country("th", "TID_country_th"));
            countries.Add(new Country("tj", "TID_country_tj"));
            countries.Add(new Country("tk", "TID_country_tk"));
            countries.Add(new Country("tl", "TID_country_tl"));
            countries.Add(new Country("tm", "TID_country_tm"));
            countries.Add(new Country("tn", "TID_country_tn"));
            countries.Add(new Country("to", "TID_country_to"));
            countries.Add(new Country("tr", "TID_country_tr"));
            countries.Add(new Country("tt", "TID_country_tt"));
            countries.Add(new Country("tv", "TID_country_tv"));
            countries.Add(new Country("tw", "TID_country_tw"));
            countries.Add(new Country("tz", "TID_country_tz"));
            countries.Add(new Country("ua", "TID_country_ua"));
            countries.Add(new Country("ug", "TID_country_ug"));
            countries.Add(new Country("um", "TID_country_um"));
            countries.Add(new Country("us", "TID_country_us"));
            countries.Add(new Country("uy", "TID_country_uy"));
            countries.Add(new Country("uz", "TID_country_uz"));
            countries.Add(new Country("va", "TID_country_va"));
            countries.Add(new Country("vc", "TID_country_vc"));
            countries.Add(new Country("ve", "TID_country_ve"));
            countries.Add(new Country("vg", "TID_country_vg"));
            countries.Add(new Country("vi", "TID_country_vi"));
            countries.Add(new Country("vn", "TID_country_vn"));
            countries.Add(new Country("vu", "TID_country_vu"));
            countries.Add(new Country("wf", "TID_country_wf"));
            countries.Add(new Country("ws", "TID_country_ws"));
            countries.Add(new Country("ye", "TID_country_ye"));
            countries.Add(new Country("yt", "TID_country_yt"));
            countries.Add(new Country("za", "TID_country_za"));
            countries.Add(new Country("zm", "TID_country_zm"));
            // This is the last of 251 entries after the default, 252 in total. Every Find compares
            // the given id against all 252, because Where keeps scanning after a match. An entry's
            // position only decides how soon its match is emitted: "gx" at the first comparison,
            // this one at the 252nd.
            countries.Add(new Country("zw", "TID_country_zw"));
        }
    }
}
