/*
 * Builds a fresh list of weighting rows for one pairing of illuminant and observer, picked from
 * six hard-coded tables of 31 rows each. The observer is tested first with an if/else-if, then a
 * switch on the illuminant picks which block of Add calls runs, so at most one table is appended.
 * Nothing is cached or shared between calls, and a pairing with no matching branch returns an
 * empty list rather than null. A row carries no key of its own, so its position in the list is the
 * only thing that identifies it, and the Add order inside each case is part of the data.
 */
using System.Collections.Generic;

namespace LorlaVik {
    /// <summary>
    /// Holds no fields, so there is nothing to set up before the call and no state carries over
    /// from one call to the next.
    /// </summary>
    public static class TristimulusValues {
        /// <summary>
        /// Observer decides the outer branch and Illuminant the inner case, both by plain equality.
        /// For example, (IlluminantType.D65, ObserverType.TwoDegrees) passes the first test and
        /// enters the D65 case. It appends 31 rows beginning with 0.112088315952583,
        /// 0.0031018150326501, 0.531460052988534, hits break and returns a list whose Count is 31.
        /// (IlluminantType.F2, ObserverType.TenDegrees) fails the first test, passes the else-if
        /// and returns the F2 block that starts with 0.0438667730312194.
        /// </summary>
        public static List<XYZWeighting> getTristimulusValues(IlluminantType Illuminant, ObserverType Observer) {
            // The list starts empty and is only ever appended to. If no case matches it is
            // returned as is, so callers should check Count before reading row 0, because no
            // exception comes from this method.
            List<XYZWeighting> weightings = new List<XYZWeighting>();

            // Only the two observer values tested here produce data. Any other Observer value
            // skips both branches and reaches the return with zero rows.
            if (Observer == ObserverType.TwoDegrees) {
                // This switch has no default label, so an Illuminant other than A, D65 or F2
                // leaves the list empty even when the observer matched.
                switch (Illuminant) {
                    // Each case appends its rows with Add in a fixed order and nothing sorts them
                    // afterwards, so moving or deleting a line here shifts every later row to a
                    // different index.
                    case IlluminantType.A:
                        // Each row passes three numbers to the XYZWeighting constructor in the
                        // order that constructor takes them. The literals are used exactly as
                        // written, with no scaling or normalisation in this method.
                        weightings.Add(new XYZWeighting(0.0195225507879681, 0.000540246688472073, 0.092565008119437));
                        weightings.Add(new XYZWeighting(0.0713344280370971, 0.00198378896632699, 0.340031265798528));
                        weightings.Add(new XYZWeighting(0.26169403413116, 0.00778967209796577, 1.25725307661168));
                        weightings.Add(new XYZWeighting(0.649671315129646, 0.0265452175255509, 3.17078046581063));
                        weightings.Add(new XYZWeighting(0.927245200232407, 0.061234178262735, 4.65129493372582));
                        weightings.Add(new XYZWeighting(1.03177254723289, 0.11661914573126, 5.43847248267958));
                        weightings.Add(new XYZWeighting(1.01992563212147, 0.210438576091087, 5.85440118685404));
                        weightings.Add(new XYZWeighting(0.776828848153645, 0.361772566569506, 5.12016737324201));
                        weightings.Add(new XYZWeighting(0.427967587768421, 0.622083375696005, 3.63776969127036));
                        weightings.Add(new XYZWeighting(0.160075213783794, 1.04026385414886, 2.32626641511857));
                        weightings.Add(new XYZWeighting(0.0272072144329047, 1.79345515547515, 1.51027802566328));
                        weightings.Add(new XYZWeighting(0.0569885797164663, 3.08228554810565, 0.969418635606987));
                        weightings.Add(new XYZWeighting(0.425455935262044, 4.77435931778174, 0.526188125172998));
                        weightings.Add(new XYZWeighting(1.2147775010234, 6.32711906877443, 0.309456310834722));
                        weightings.Add(new XYZWeighting(2.31510472067447, 7.60540600386862, 0.161834110983787));
                        weightings.Add(new XYZWeighting(3.7355454272237, 8.57465025685958, 0.0754089890265563));
                        weightings.Add(new XYZWeighting(5.51436063615224, 9.22924950878297, 0.0361749478233704));
                        weightings.Add(new XYZWeighting(7.57678961660476, 9.46477327779521, 0.0208781763480777));
                        weightings.Add(new XYZWeighting(9.72621044196994, 9.23475181110319, 0.0175141950839909));
                        weightings.Add(new XYZWeighting(11.5882758568446, 8.54752491828061, 0.0124204457200907));
                        weightings.Add(new XYZWeighting(12.71405408162, 7.5527849044457, 0.00957563854763322));
                        weightings.Add(new XYZWeighting(12.6798293345094, 6.36141447761644, 0.0042999620723451));
                        weightings.Add(new XYZWeighting(11.3825294904009, 5.07548041826997, 0.00253107947367794));
                        weightings.Add(new XYZWeighting(8.98780922502232, 3.70761121517888, 0.000699549145972951));
                        weightings.Add(new XYZWeighting(6.56332226823619, 2.56437016508447, 0.000293070876009653));
                        // From this row to the end of the case the third value is 0. In all three
                        // tables of this observer branch the third value first becomes 0 at the
                        // 26th row; here the row above still holds 0.000293070876009653.
                        weightings.Add(new XYZWeighting(4.3396430219065, 1.63788995888534, 0));
                        weightings.Add(new XYZWeighting(2.63026178439881, 0.972989501809142, 0));
                        weightings.Add(new XYZWeighting(1.44926214929722, 0.530622297225527, 0));
                        weightings.Add(new XYZWeighting(0.804430136885083, 0.292394961023015, 0));
                        weightings.Add(new XYZWeighting(0.4041236712118, 0.146161028222418, 0));
                        weightings.Add(new XYZWeighting(0.208894408628542, 0.0754355836342019, 0));
                        // The break ends the case after the 31st row and is required, because C#
                        // does not let a case section fall through into the next label.
                        break;
                    // Same layout as case A: 31 rows of three values each, appended in order.
                    case IlluminantType.D65:
                        // The first row of this table differs from the first row of case A, so
                        // passing the wrong illuminant gives a list of the right length with
                        // different numbers and no error.
                        weightings.Add(new XYZWeighting(0.112088315952583, 0.0031018150326501, 0.531460052988534));
                        weightings.Add(new XYZWeighting(0.376765141742818, 0.0104777251553392, 1.79593404728707));
                        weightings.Add(new XYZWeighting(1.18838276543094, 0.035373798643576, 5.70933110107317));
                        weightings.Add(new XYZWeighting(2.32928597117739, 0.0951733612738911, 11.3682939121641));
                        weightings.Add(new XYZWeighting(3.45689421033986, 0.228289212236754, 17.3406500491454));
                        weightings.Add(new XYZWeighting(3.72340482719307, 0.42084885018839, 19.6260646291408));
                        weightings.Add(new XYZWeighting(3.24273099858336, 0.669064167520637, 18.6133651404241));
                        weightings.Add(new XYZWeighting(2.12390570696732, 0.989112106981404, 13.998904302413));
                        weightings.Add(new XYZWeighting(1.04938818824434, 1.52536539031502, 8.91991042003407));
                        weightings.Add(new XYZWeighting(0.329674584880734, 2.14242134167105, 4.79094106200624));
                        weightings.Add(new XYZWeighting(0.0507174892452599, 3.34321408698346, 2.81533817851239));
                        weightings.Add(new XYZWeighting(0.0948935641954492, 5.13241535379687, 1.61421095222796));
                        weightings.Add(new XYZWeighting(0.627544701505171, 7.04214853909706, 0.776124017975859));
                        weightings.Add(new XYZWeighting(1.68692717536265, 8.78629139071062, 0.429733230896009));
                        weightings.Add(new XYZWeighting(2.86975553376873, 9.42750268324852, 0.20060618917185));
                        weightings.Add(new XYZWeighting(4.26865728211065, 9.79836652333227, 0.0861708514635969));
                        weightings.Add(new XYZWeighting(5.62702508503688, 9.41781322054112, 0.0369140417689551));
                        weightings.Add(new XYZWeighting(6.94895419639324, 8.68049389183357, 0.0191481482908093));
                        weightings.Add(new XYZWeighting(8.30760395401418, 7.88782651969043, 0.014959680052087));
                        weightings.Add(new XYZWeighting(8.61498309845637, 6.35442093494248, 0.00923363676147521));
                        weightings.Add(new XYZWeighting(9.04910684004771, 5.37562268505941, 0.00681536948977422));
                        weightings.Add(new XYZWeighting(8.50272904782673, 4.26578167869225, 0.00288343095577607));
                        weightings.Add(new XYZWeighting(7.09262096123715, 3.1626062408473, 0.00157715271853278));
                        weightings.Add(new XYZWeighting(5.06428439794886, 2.08909614797081, 0.000394169005688977));
                        weightings.Add(new XYZWeighting(3.54837378222184, 1.38639297139724, 0.000158444911016827));
                        // The third value is 0 from this 26th row onward, at the same position
                        // where case A's third values reach 0.
                        weightings.Add(new XYZWeighting(2.14741264827296, 0.810487313457519, 0));
                        weightings.Add(new XYZWeighting(1.25199060550184, 0.463137822532517, 0));
                        weightings.Add(new XYZWeighting(0.680645684994785, 0.24920665812166, 0));
                        weightings.Add(new XYZWeighting(0.346552056189551, 0.125965040735992, 0));
                        weightings.Add(new XYZWeighting(0.149802246294253, 0.0541795789460714, 0));
                        weightings.Add(new XYZWeighting(0.0769912595475602, 0.0278029490441275, 0));
                        break;
                    // This is the last case in this branch and it also yields 31 rows. Every table
                    // for this observer therefore has the same length, and rows 0 to 30 exist
                    // whichever of the three illuminants was chosen.
                    case IlluminantType.F2:
                        weightings.Add(new XYZWeighting(0.0346985030248195, 0.00096021014659878, 0.164520878911183));
                        weightings.Add(new XYZWeighting(0.118076229146314, 0.00328366438214295, 0.562836357732602));
                        weightings.Add(new XYZWeighting(0.396881926462859, 0.0118137200911701, 1.90673442271485));
                        weightings.Add(new XYZWeighting(1.01257819674516, 0.0413733958515107, 4.94198080102183));
                        // This fifth row's first and third values (2.89928624927778 and
                        // 14.5435483940026) are larger than those in the rows on either side. The
                        // values therefore do not follow a smooth sequence, and a row cannot be
                        // inferred from its neighbours.
                        weightings.Add(new XYZWeighting(2.89928624927778, 0.191465440833206, 14.5435483940026));
                        weightings.Add(new XYZWeighting(1.57117261130899, 0.177586434353782, 8.28164989954425));
                        weightings.Add(new XYZWeighting(1.47379118616129, 0.304083463444557, 8.45960195302758));
                        weightings.Add(new XYZWeighting(1.03829235154313, 0.483537255033753, 6.84350308937856));
                        weightings.Add(new XYZWeighting(0.515719633044405, 0.749637634732677, 4.38367134311389));
                        weightings.Add(new XYZWeighting(0.17193065110393, 1.11730753022929, 2.49855358577089));
                        weightings.Add(new XYZWeighting(0.0251443331200608, 1.65747338730197, 1.39576706299113));
                        weightings.Add(new XYZWeighting(0.0462151884115493, 2.49959567430208, 0.786155140506141));
                        weightings.Add(new XYZWeighting(0.319318087255684, 3.58330712741481, 0.394920770263575));
                        weightings.Add(new XYZWeighting(0.937921970627253, 4.88512833039693, 0.238929246414773));
                        weightings.Add(new XYZWeighting(2.0490065744572, 6.73124060617139, 0.143232897594632));
                        weightings.Add(new XYZWeighting(5.08399238551933, 11.6699040243675, 0.102629919373154));
                        weightings.Add(new XYZWeighting(6.77182736051802, 11.3338405781588, 0.0444240987485623));
                        weightings.Add(new XYZWeighting(10.0024018995926, 12.4947993811995, 0.0275620574585282));
                        weightings.Add(new XYZWeighting(14.719554778538, 13.9757859405523, 0.0265058169858589));
                        weightings.Add(new XYZWeighting(13.4989077891251, 9.95680911660108, 0.0144682827321812));
                        weightings.Add(new XYZWeighting(12.3838152609253, 7.35660650503094, 0.00932691791446078));
                        weightings.Add(new XYZWeighting(9.75257837321113, 4.8928255752296, 0.00330727772480728));
                        weightings.Add(new XYZWeighting(6.59497851183083, 2.9407070127898, 0.00146649431084006));
                        weightings.Add(new XYZWeighting(3.80362313885253, 1.56905375435231, 0.000296047818970105));
                        // The third value is written in exponent form; 8.89553386339896e-05 equals
                        // 0.0000889553386339896. It is the last nonzero third value before the
                        // zeros that start at the 26th row.
                        weightings.Add(new XYZWeighting(1.9921548087082, 0.778359213047409, 8.89553386339896e-05));
                        weightings.Add(new XYZWeighting(0.93521524716961, 0.35297365589823, 0));
                        weightings.Add(new XYZWeighting(0.401007424132883, 0.148341133245033, 0));
                        weightings.Add(new XYZWeighting(0.157095691928346, 0.0575178734749093, 0));
                        weightings.Add(new XYZWeighting(0.0623077166810864, 0.0226476626807455, 0));
                        weightings.Add(new XYZWeighting(0.0244810448977583, 0.00885415764804385, 0));
                        weightings.Add(new XYZWeighting(0.00880747794641392, 0.00318054103791036, 0));
                        // After this break control leaves the whole if statement, so the else-if
                        // branch below is never tried once the two-degree observer has matched.
                        break;
                }
            }
            else if (Observer == ObserverType.TenDegrees) {
                // Reached only when Observer is TenDegrees. This switch lists the same three
                // illuminants with different numbers, so one illuminant gives a different list
                // depending on the observer.
                switch (Illuminant) {
                    // Again 31 rows, so a caller sized for 31 entries works with either observer;
                    // only the values change.
                    case IlluminantType.A:
                        // This first row differs from the first row of the two-degree A table
                        // (0.0247177834796904 here against 0.0195225507879681 there), so the
                        // observer must be passed correctly even when the illuminant stays the
                        // same.
                        weightings.Add(new XYZWeighting(0.0247177834796904, 0.00259262705362677, 0.111252337979838));
                        weightings.Add(new XYZWeighting(0.131715470050356, 0.013610515669384, 0.605238926921581));
                        weightings.Add(new XYZWeighting(0.377567178661863, 0.03949562583747, 1.79566897027837));
                        weightings.Add(new XYZWeighting(0.68273911925734, 0.0839128705010403, 3.37048728063802));
                        weightings.Add(new XYZWeighting(0.968623643596731, 0.156695132366572, 4.96581986890653));
                        weightings.Add(new XYZWeighting(1.07862359217224, 0.260288188521668, 5.80422641816115));
                        weightings.Add(new XYZWeighting(1.00515303275286, 0.426308747231638, 5.80390557137374));
                        weightings.Add(new XYZWeighting(0.737491874462846, 0.698177673996127, 4.96728212187665));
                        weightings.Add(new XYZWeighting(0.34155738646509, 1.07587161459619, 3.27580206720356));
                        weightings.Add(new XYZWeighting(0.0766762519747376, 1.60793021029858, 1.9688424646004));
                        weightings.Add(new XYZWeighting(0.0200888507593797, 2.42570240732565, 1.15027622343448));
                        weightings.Add(new XYZWeighting(0.21766537469519, 3.52506358222166, 0.650956872877296));
                        weightings.Add(new XYZWeighting(0.750710873801073, 4.85659549630217, 0.387051324746616));
                        weightings.Add(new XYZWeighting(1.64578115898961, 6.09074245506362, 0.211913696810418));
                        weightings.Add(new XYZWeighting(2.84781239464524, 7.27113838050594, 0.103369364786046));
                        weightings.Add(new XYZWeighting(4.32919460362366, 8.10365359435815, 0.032585845313841));
                        // In this branch the third value reaches 0 at the 17th row, nine rows
                        // earlier than in the two-degree tables. Code that skips zero entries will
                        // see 16 nonzero third values here against 25 there.
                        weightings.Add(new XYZWeighting(6.20196222806319, 8.77092244242474, 0));
                        weightings.Add(new XYZWeighting(8.28228895872423, 9.0071276884407, 0));
                        weightings.Add(new XYZWeighting(10.2063669765067, 8.74483245480381, 0));
                        weightings.Add(new XYZWeighting(11.9742129378437, 8.3224376935096, 0));
                        weightings.Add(new XYZWeighting(12.7555424270946, 7.47114881537728, 0));
                        weightings.Add(new XYZWeighting(12.3561736174898, 6.33064444881101, 0));
                        weightings.Add(new XYZWeighting(10.8152193052172, 5.02754739415979, 0));
                        weightings.Add(new XYZWeighting(8.58864551917614, 3.76053279034731, 0));
                        weightings.Add(new XYZWeighting(5.99583430212131, 2.49838122674317, 0));
                        weightings.Add(new XYZWeighting(3.89428096465152, 1.56208662898284, 0));
                        weightings.Add(new XYZWeighting(2.30728105135826, 0.911627661481618, 0));
                        weightings.Add(new XYZWeighting(1.27753929946844, 0.499950292501115, 0));
                        weightings.Add(new XYZWeighting(0.666162613358504, 0.259367820990736, 0));
                        weightings.Add(new XYZWeighting(0.336589548464039, 0.130792129557158, 0));
                        weightings.Add(new XYZWeighting(0.166979582663484, 0.0648213900196454, 0));
                        break;
                    // Same 31-row layout as the A case above.
                    case IlluminantType.D65:
                        // The first value of this row, 0.13613259896087, is not the first value of
                        // the two-degree D65 row, so the two D65 tables cannot be swapped.
                        weightings.Add(new XYZWeighting(0.13613259896087, 0.0142788312405306, 0.612719579897302));
                        weightings.Add(new XYZWeighting(0.667324618904153, 0.0689564572687495, 3.06638875524257));
                        weightings.Add(new XYZWeighting(1.64469581275937, 0.172044325111671, 7.82199672912694));
                        weightings.Add(new XYZWeighting(2.3480791710195, 0.288593487389849, 11.5917936392177));
                        weightings.Add(new XYZWeighting(3.46398011573584, 0.560371230186883, 17.758704733187));
                        weightings.Add(new XYZWeighting(3.73383423767452, 0.901030681154707, 20.0922912131932));
                        weightings.Add(new XYZWeighting(3.06551491521802, 1.30015607628159, 17.7007465687444));
                        weightings.Add(new XYZWeighting(1.93417584745638, 1.83106884433154, 13.0273938470623));
                        weightings.Add(new XYZWeighting(0.803374058140326, 2.53054795272147, 7.70498459316084));
                        weightings.Add(new XYZWeighting(0.151478530279859, 3.17656247893888, 3.88956626346974));
                        weightings.Add(new XYZWeighting(0.0359217584329002, 4.33750526347916, 2.05685955479705));
                        weightings.Add(new XYZWeighting(0.347669908747765, 5.63047078883032, 1.03975249581568));
                        weightings.Add(new XYZWeighting(1.06216409436099, 6.87148879419908, 0.547630298385223));
                        weightings.Add(new XYZWeighting(2.19230265741676, 8.11332101898329, 0.282284772870839));
                        weightings.Add(new XYZWeighting(3.38621451274882, 8.64580628786165, 0.122912184759889));
                        weightings.Add(new XYZWeighting(4.74540412659787, 8.8827402618951, 0.0357186541560292));
                        // The third value is 0 from this 17th row onward, as in the other tables
                        // of this branch.
                        weightings.Add(new XYZWeighting(6.07073998617045, 8.58534567429248, 0));
                        weightings.Add(new XYZWeighting(7.2864070371979, 7.92408945172853, 0));
                        weightings.Add(new XYZWeighting(8.36242298939226, 7.16493813388871, 0));
                        weightings.Add(new XYZWeighting(8.53908646343299, 5.93492160364153, 0));
                        weightings.Add(new XYZWeighting(8.70862163981154, 5.10079509513, 0));
                        weightings.Add(new XYZWeighting(7.94799825346978, 4.0721304653139, 0));
                        weightings.Add(new XYZWeighting(6.46445812598232, 3.00505876845784, 0));
                        weightings.Add(new XYZWeighting(4.64213481402414, 2.03255567439289, 0));
                        weightings.Add(new XYZWeighting(3.10945362615932, 1.29566631991088, 0));
                        weightings.Add(new XYZWeighting(1.84849215553832, 0.741473177245308, 0));
                        weightings.Add(new XYZWeighting(1.05349244095573, 0.416244414511904, 0));
                        weightings.Add(new XYZWeighting(0.575542294524238, 0.225231848925415, 0));
                        weightings.Add(new XYZWeighting(0.27528923708176, 0.107182793108314, 0));
                        weightings.Add(new XYZWeighting(0.119683282485803, 0.0465065878014969, 0));
                        weightings.Add(new XYZWeighting(0.0590346250992167, 0.0229172117763157, 0));
                        // The break is required here too; each case in this switch ends before the
                        // next label.
                        break;
                    // This is the last illuminant handled for this observer. With no default
                    // label, an unmatched Illuminant here also returns an empty list.
                    case IlluminantType.F2:
                        // The literals go straight into new XYZWeighting objects, and this method
                        // does no summing, checking or normalisation of the table. A change to any
                        // literal therefore reaches every caller unchanged.
                        weightings.Add(new XYZWeighting(0.0438667730312194, 0.00460114810090039, 0.197440076427726));
                        weightings.Add(new XYZWeighting(0.217696809619114, 0.0224951999743316, 1.00032732220256));
                        weightings.Add(new XYZWeighting(0.57175993707922, 0.0598092679129823, 2.71922888292402));
                        weightings.Add(new XYZWeighting(1.06253110848151, 0.130591660554504, 5.24541143960625));
                        weightings.Add(new XYZWeighting(3.02415157014949, 0.489219764264229, 15.5038461562532));
                        weightings.Add(new XYZWeighting(1.6400679182947, 0.395773197066567, 8.82543790811559));
                        weightings.Add(new XYZWeighting(1.45027921405842, 0.615097099382026, 8.37413143694985));
                        weightings.Add(new XYZWeighting(0.984245722576403, 0.931777573453998, 6.62926108148415));
                        weightings.Add(new XYZWeighting(0.410977886544629, 1.29453924840034, 3.94159887523161));
                        weightings.Add(new XYZWeighting(0.0822322322879113, 1.72444123376801, 2.11150527989638));
                        weightings.Add(new XYZWeighting(0.0185380103879171, 2.2384404644951, 1.06147598159871));
                        weightings.Add(new XYZWeighting(0.176253694761299, 2.85440659317137, 0.527109808510209));
                        weightings.Add(new XYZWeighting(0.562592095089598, 3.63959325836454, 0.29006109182069));
                        weightings.Add(new XYZWeighting(1.26880254847206, 4.6956118721253, 0.163373263268043));
                        weightings.Add(new XYZWeighting(2.51672679994233, 6.42579857532651, 0.0913516814307095));
                        weightings.Add(new XYZWeighting(5.88315057908869, 11.0124442769279, 0.0442824710554139));
                        // At this 17th row the third value becomes 0 for the rest of the table.
                        weightings.Add(new XYZWeighting(7.60487037585329, 10.7549394527888, 0));
                        weightings.Add(new XYZWeighting(10.9174556715327, 11.8729155377758, 0));
                        weightings.Add(new XYZWeighting(15.4231889202807, 13.2146143027285, 0));
                        weightings.Add(new XYZWeighting(13.9276796575825, 9.68015574527312, 0));
                        weightings.Add(new XYZWeighting(12.4057015362742, 7.26624076290026, 0));
                        weightings.Add(new XYZWeighting(9.4894715798526, 4.86189919621314, 0));
                        weightings.Add(new XYZWeighting(6.25693894988524, 2.9085917007469, 0));
                        weightings.Add(new XYZWeighting(3.62927853526655, 1.58907721906803, 0));
                        weightings.Add(new XYZWeighting(1.81719261756848, 0.757199030584138, 0));
                        weightings.Add(new XYZWeighting(0.837986150501922, 0.336135726429023, 0));
                        weightings.Add(new XYZWeighting(0.351241581591819, 0.138778733285725, 0));
                        weightings.Add(new XYZWeighting(0.138274972558695, 0.0541123181142585, 0));
                        weightings.Add(new XYZWeighting(0.0515211734457587, 0.0200595683749678, 0));
                        weightings.Add(new XYZWeighting(0.0203595546448195, 0.00791132559220197, 0));
                        weightings.Add(new XYZWeighting(0.00702975366214764, 0.00272894683653891, 0));
                        // After this break control leaves both the switch and the else-if and
                        // reaches the single return.
                        break;
                }
            }

            // Every path ends at this single return. The list has 31 rows when Observer and
            // Illuminant both matched; otherwise it is empty. Each call builds a new list and new
            // row objects from the literals, so anything a caller adds, removes or edits in the
            // returned list does not show up in later calls.
            return weightings;
        }
    }
}
