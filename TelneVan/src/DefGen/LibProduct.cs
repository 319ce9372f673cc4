/*
 * Maps each product's short initials to a numeric ordinal, display initials, a long display name
 * and per-product file names for its INI file, database and model database. Every lookup is a
 * static switch over private string constants. InitialsToOrdinal turns initials into a short, and
 * ProgramInitials and ProgramName turn that short back into text, so GetProgramName and
 * GetPublicFolderName run initials → ordinal → long name. The file-name methods switch on the
 * initials directly and case-sensitively, without the ordinal step. Unknown input falls back to
 * the ordinal 0 texts or to a notice string, and the country helpers test initials and country
 * text.
 */
using TelneVan.Base;

namespace TelneVan.DefGen
{
    /// <summary>
    /// Holds only static members. No method derives one table from another, so adding a product
    /// means editing the constants, InitialsToOrdinal, ProgramInitials, ProgramName and each
    /// file-name switch that should know it.
    /// </summary>
    public class LibProduct
    {
        /// <summary>
        /// These constants are both return values of the GetInitials accessors and case labels in
        /// string switches. InitialsWINIVA equals InitialsIVA and InitialsWINRET equals
        /// InitialsRET. C# rejects duplicate case labels in one switch, so those two appear only as
        /// results in ProgramInitials, for ordinals 13 and 14.
        /// </summary>
        private const string InitialsIVA = "IVA";
        private const string InitialsAXI = "AXI";
        private const string InitialsContabilidadDOS = "INF";
        private const string InitialsDPN = "DPN";
        private const string InitialsDPJ = "DPJ";
        private const string InitialsFacturacion = "FAC";
        private const string InitialsAXP = "AXP";
        private const string InitialsNomina = "NOM";
        private const string InitialsRET = "RET";
        private const string InitialsWinCont = "WCO";
        private const string InitialsISV = "ISV";
        private const string InitialsAdmInterno = "ADI";
        private const string InitialsSAW = "SAW";
        /// <summary>
        /// Same text as InitialsIVA, so InitialsToOrdinal turns it into 0, never into 13.
        /// </summary>
        private const string InitialsWINIVA = "IVA";
        /// <summary>
        /// Same text as InitialsRET, so it converts to ordinal 8, not to 14.
        /// </summary>
        private const string InitialsWINRET = "RET";
        private const string InitialsSuperUtilitario = "SUT";
        private const string InitialsBugs = "BUG";
        private const string InitialsReportManager = "RMG";
        private const string InitialsFax = "FAX";
        private const string InitialsDER = "DER";
        private const string InitialsTelefono = "TLF";
        private const string InitialsPDV = "PDV";
        /// <summary>
        /// These are distinct texts from InitialsAXI and InitialsNomina: AXIW converts to ordinal
        /// 18 and NOMW to 17. ProgramName still shows them the same long names as ordinals 1 and 7.
        /// </summary>
        private const string InitialsWinAxi = "AXIW";
        private const string InitialsWinNomina = "NOMW";
        private const string InitialsLibreria = "LIB";
        private const string InitialsPresupuesto = "PRE";
        
        /// <summary>
        /// Mixed case. InitialsToOrdinal runs its input through LibString.UCase and also lists the
        /// upper-case literals CONE and ADME. IniFileName, DataBaseName and ModelDataBaseName match
        /// only the exact spellings ConE and AdmE.
        /// </summary>
        private const string InitialsIvaEcuador = "IVAE";
        private const string InitialsContEcuador = "ConE";
        private const string InitialsAdmEcuador = "AdmE";

        private const string InitialsIvaPeru = "IVAP";
        private const string InitialsContPeru = "CONP";
        private const string InitialsAdmPeru = "ADMP";

        private const string InitialsGanadero = "GAN";
        /// <summary>
        /// Mixed case, like the constants above it. InitialsToOrdinal also lists the literal AUT
        /// for ordinal 28, while the file-name switches need exactly Aut.
        /// </summary>
        private const string InitialsAutoriza = "Aut";
        private const string InitialsAdmBdd = "ABDD";
        private const string InitialsSoporteInterno = "SOIN";
        /// <summary>
        /// LIC, MBK and PLN have accessors but no case in any switch in this class.
        /// InitialsToOrdinal gives them 0, or -1 when asked, so GetProgramName("PLN") returns the
        /// IVA long name, and the file-name methods return their notice texts.
        /// </summary>
        private const string InitialsLicenciamiento = "LIC";
        private const string InitialsMiBackup = "MBK";
        private const string InitialsPlanning = "PLN";

        /// <summary>
        /// Private, so the class cannot be instantiated; every member is static.
        /// </summary>
        private LibProduct()
        {
        }

        /// <summary>
        /// Long names are reached only through ProgramName by ordinal. Several ordinals share a
        /// text: 0 and 13 both show this name, 8 and 14 show Retenciones, 1 and 18 share one name,
        /// and 7 and 17 share another.
        /// </summary>
        private static string LongNameIVA()
        {
            string vResult;
            vResult = "Impuesto al Valor Agregado";
            return vResult;
        }
        private static string LongNameAXI()
        {
            string vResult;
            vResult = "Ajuste por Inflación";
            return vResult;
        }
        private static string LongNameInfoCont()
        {
            string vResult;
            vResult = "Contabilidad";
            return vResult;
        }
        private static string LongNameDPN()
        {
            string vResult;
            vResult = "Personas Naturales";
            return vResult;
        }
        private static string LongNameDPJ()
        {
            string vResult;
            vResult = "Personas Jurídicas";
            return vResult;
        }
        private static string LongNameFacturacion()
        {
            string vResult;
            vResult = "Facturación";
            return vResult;
        }
        private static string LongNameAXP()
        {
            string vResult;
            vResult = "Auxiliar de Personal";
            return vResult;
        }
        private static string LongNameNomina()
        {
            string vResult;
            vResult = "Nómina Gálac";
            return vResult;
        }
        private static string LongNameRet()
        {
            string vResult;
            vResult = "Retenciones";
            return vResult;
        }
        private static string LongNameWinCont()
        {
            string vResult;
            vResult = "Contabilidad para Windows";
            return vResult;
        }
        private static string LongNameIsv()
        {
            string vResult;
            vResult = "IMPUESTO SOBRE VENTAS";
            return vResult;
        }
        private static string LongNameAdmInterno()
        {
            string vResult;
            vResult = "Software Administrativo Interno";
            return vResult;
        }
        private static string LongNameSaw()
        {
            string vResult;
            vResult = "Software Administrativo";
            return vResult;
        }
        /// <summary>
        /// Same text as LongNameIVA; ProgramName returns it for ordinal 13.
        /// </summary>
        private static string LongNameWinIva()
        {
            string vResult;
            vResult = "Impuesto al Valor Agregado";
            return vResult;
        }
        /// <summary>
        /// Used for ordinal 14 and returns the same text as LongNameRet.
        /// </summary>
        private static string LongNameWinRet()
        {
            string vResult;
            vResult = "Retenciones";
            return vResult;
        }
        private static string LongNameSuperUtilitario()
        {
            string vResult;
            vResult = "Súper Utilitario";
            return vResult;
        }
        private static string LongNameBugs()
        {
            string vResult;
            vResult = "Sistema Interno de Requerimientos";
            return vResult;
        }
        private static string LongNameReportManager()
        {
            string vResult;
            vResult = "Administrador de Reportes";
            return vResult;
        }
        private static string LongNameFax()
        {
            string vResult;
            vResult = "Servicio de Fax";
            return vResult;
        }
        private static string LongNameDer()
        {
            string vResult;
            vResult = "Declaración Electrónica de Rentas";
            return vResult;
        }
        private static string LongNameTelefono()
        {
            string vResult;
            vResult = "Teléfono - Proyecto No Público Para Pruebas";
            return vResult;
        }
        private static string LongNamePdv()
        {
            string vResult;
            vResult = "Punto de Venta";
            return vResult;
        }
        /// <summary>
        /// Delegates so the text always equals LongNameAXI. ProgramName's case 18 calls LongNameAXI
        /// directly, which gives the same result.
        /// </summary>
        private static string LongNameWinAxi()
        {
            return LongNameAXI();
        }
        /// <summary>
        /// Delegates, so the text always equals LongNameNomina.
        /// </summary>
        private static string LongNameWinNomina()
        {
            return LongNameNomina();
        }

        private static string LongNameIVAEcuador()
        {
            return "Iva y Renta Gálac";
        }
        private static string LongNameLibreria()
        {
            return "Librería";
        }
        private static string LongNamePresupuesto()
        {
            return "Presupuesto";

        }
        //////////////////////////////////
        //Ecuador
        private static string LongNameContEcuador()
        {
            // Same text as LongNameContPeru, so ordinals 20 and 24 show the same long name and
            // only their initials tell them apart.
            return "Contabilidad Gálac";
        }
        private static string LongNameAdmEcuador()
        {
            // Same text as LongNameAdmPeru, so ordinals 22 and 26 share a display name.
            return "Administrativo Gálac";
        }
        //////////////////////////////////////
        //Peru
        private static string LongNameIvaPeru()
        {
            return "Iva Gálac";
        }
        private static string LongNameContPeru()
        {
            return "Contabilidad Gálac";
        }
        private static string LongNameAdmPeru()
        {
            return "Administrativo Gálac";
        }
        //////////////////////////////////////
        private static string LongNameGanadero()
        {
            return "Ganadero Gálac";
        }
        private static string LongNameAutoriza()
        {
            return "Autoriza Gálac";
        }
        private static string LongNameAdmBaseDeDatos()
        {
            return "Administrador de Bases de Datos Gálac";
        }
        private static string LongNameSoporteInterno()
        {
            return "Soporte";
        }

        /// <summary>
        /// These public accessors only return the private constants, so callers get the exact
        /// spelling that InitialsToOrdinal and the case-sensitive file-name switches compare
        /// against.
        /// </summary>
        public static string GetInitialsIva()
        {
            string vResult;
            vResult = InitialsIVA;
            return vResult;
        }
        public static string GetInitialsAxi()
        {
            string vResult;
            vResult = InitialsAXI;
            return vResult;
        }
        public static string GetInitialsInfoCont()
        {
            string vResult;
            vResult = InitialsContabilidadDOS;
            return vResult;
        }
        public static string GetInitialsDpn()
        {
            string vResult;
            vResult = InitialsDPN;
            return vResult;
        }
        public static string GetInitialsDpj()
        {
            string vResult;
            vResult = InitialsDPJ;
            return vResult;
        }
        public static string GetInitialsFacturacion()
        {
            string vResult;
            vResult = InitialsFacturacion;
            return vResult;
        }
        public static string GetInitialsAxp()
        {
            string vResult;
            vResult = InitialsAXP;
            return vResult;
        }
        public static string GetInitialsNomina()
        {
            string vResult;
            vResult = InitialsNomina;
            return vResult;
        }
        public static string GetInitialsRet()
        {
            string vResult;
            vResult = InitialsRET;
            return vResult;
        }
        public static string GetInitialsWinCont()
        {
            string vResult;
            vResult = InitialsWinCont;
            return vResult;
        }
        public static string GetInitialsIsv()
        {
            string vResult;
            vResult = InitialsISV;
            return vResult;
        }
        public static string GetInitialsAdmInterno()
        {
            string vResult;
            vResult = InitialsAdmInterno;
            return vResult;
        }
        public static string GetInitialsSaw()
        {
            string vResult;
            vResult = InitialsSAW;
            return vResult;
        }
        /// <summary>
        /// Returns the same text as GetInitialsIva, so any lookup keyed on initials treats the two
        /// as one product.
        /// </summary>
        public static string GetInitialsWinIva()
        {
            string vResult;
            vResult = InitialsWINIVA;
            return vResult;
        }
        /// <summary>
        /// Returns the same text as GetInitialsRet, with the same consequence for lookups keyed on
        /// initials.
        /// </summary>
        public static string GetInitialsWinRet()
        {
            string vResult;
            vResult = InitialsWINRET;
            return vResult;
        }
        public static string GetInitialsSuperUtilitario()
        {
            string vResult;
            vResult = InitialsSuperUtilitario;
            return vResult;
        }
        public static string GetInitialsBugs()
        {
            return GetInitialsBugs(false);
        }
        /// <summary>
        /// Only true yields SIR, which matches none of the constants: InitialsToOrdinal gives it 0
        /// or -1, and the file-name methods fall to their defaults. BUG maps to ordinal 51,
        /// BUGINI.INI and BUGINI.
        /// </summary>
        public static string GetInitialsBugs(bool valUseNewValue)
        {
            string vResult;
            if (valUseNewValue)
            {
                vResult = "SIR";
            }
            else
            {
                vResult = InitialsBugs;
            }
            return vResult;
        }
        public static string GetInitialsReportManager()
        {
            string vResult;
            vResult = InitialsReportManager;
            return vResult;
        }
        public static string GetInitialsFax()
        {
            string vResult;
            vResult = InitialsFax;
            return vResult;
        }
        public static string GetInitialsDer()
        {
            string vResult;
            vResult = InitialsDER;
            return vResult;
        }
        public static string GetInitialsTelefono()
        {
            string vResult;
            vResult = InitialsTelefono;
            return vResult;
        }
        
        public static string GetInitialsPdv()
        {
            return InitialsPDV;
        }
        public static string GetInitialsWinAxi()
        {
            return InitialsWinAxi;
        }
        public static string GetInitialsWinNomina()
        {
            return InitialsWinNomina;
        }
        public static string GetInitialsLibreria()
        {
            return InitialsLibreria;
        }
        public static string GetInitialsPresupuesto()
        {
            return InitialsPresupuesto;
        }

        /// <summary>
        /// Returns InitialsIvaEcuador (IVAE), which InitialsToOrdinal maps to 19 and IniFileName to
        /// IVAECDB.INI.
        /// </summary>
        public static string GetInitialsWinIvaEcuador()
        {
            return InitialsIvaEcuador;
        }

        /// <summary>
        /// Returns the mixed-case ConE. Pass it unchanged to the file-name methods, because their
        /// matching is case-sensitive.
        /// </summary>
        public static string GetInitialsContEcuador()
        {
            return InitialsContEcuador;
        }

        /// <summary>
        /// Returns the mixed-case AdmE; the same case-sensitivity rule holds for the file-name
        /// methods.
        /// </summary>
        public static string GetInitialsAdmEcuador()
        {
            return InitialsAdmEcuador;
        }

        public static string GetInitialsIvaPeru()
        {
            return InitialsIvaPeru;
        }

        public static string GetInitialsContPeru()
        {
            return InitialsContPeru;
        }

        public static string GetInitialsAdmPeru()
        {
            return InitialsAdmPeru;
        }

        public static string GetInitialsGanadero()
        {
            return InitialsGanadero;
        }

        /// <summary>
        /// Returns the mixed-case Aut. IniFileName and DataBaseName resolve only this exact
        /// spelling, to the ADI files.
        /// </summary>
        public static string GetInitialsAutoriza()
        {
            return InitialsAutoriza;
        }

        public static string GetInitialsAdmBDD()
        {
            return InitialsAdmBdd;
        }

        public static string GetInitialsSoporteInterno()
        {
            return InitialsSoporteInterno;
        }

        public static string GetInitialsLicenciamiento()
        {
            return InitialsLicenciamiento;
        }

        public static string GetInitialsMiBackup()
        {
            return InitialsMiBackup;
        }

        public static string GetInitialsPlanning()
        {
            return InitialsPlanning;
        }

        // Nombre de la carpeta pública (de datos) del producto: su nombre.
        public static string GetPublicFolderName(string valInitialsOfProgram)
        {
            // Resolves through InitialsToOrdinal with the zero fallback, so unknown initials give
            // the IVA long name rather than an error; for example, SAW → 12 → Software
            // Administrativo.
            return GetProgramName(valInitialsOfProgram);
        }

        /// <summary>
        /// Looks only at the country text and accepts three spellings. Product initials play no
        /// part, unlike in the Ecuador and Peru checks.
        /// </summary>
        public static bool IsEspanaProduct(string valCountry)
        {
            return LibString.S1IsEqualToS2(valCountry, "ESPAÑA") || LibString.S1IsEqualToS2(valCountry, "ESPANA") || LibString.S1IsEqualToS2(valCountry, "ES");
        }

        /// <summary>
        /// Gives the short ordinal that keys ProgramInitials and ProgramName. The ordinals have
        /// gaps: 13, 14, 21, 25, 29, 31 to 49 and 57 to 98 have no initials here. With
        /// valReturnZeroInDefault false, an unmatched value yields -1 so callers can detect it;
        /// with true it yields 0.
        /// </summary>
        public static short InitialsToOrdinal(string valInitials, bool valReturnZeroInDefault)
        {
            // The parameter is replaced by its LibString.UCase form before matching. The switch
            // itself compares strings exactly, so upper-case literals sit beside the mixed-case
            // constants.
            valInitials = LibString.UCase(valInitials);
            short vRetVal;
            switch (valInitials)
            {
                case InitialsIVA: { vRetVal = 0; break; }
                case InitialsAXI: { vRetVal = 1; break; }
                case InitialsContabilidadDOS: { vRetVal = 2; break; }
                case InitialsDPN: { vRetVal = 3; break; }
                case InitialsDPJ: { vRetVal = 4; break; }
                case InitialsFacturacion: { vRetVal = 5; break; }
                case InitialsAXP: { vRetVal = 6; break; }
                case InitialsNomina: { vRetVal = 7; break; }
                case InitialsRET: { vRetVal = 8; break; }
                case InitialsWinCont: { vRetVal = 9; break; }
                case InitialsISV: { vRetVal = 10; break; }
                case InitialsAdmInterno: { vRetVal = 11; break; }
                case InitialsSAW: { vRetVal = 12; break; }
                // Ordinals 13 and 14 are skipped because their initials share text with IVA and
                // RET, which already map to 0 and 8.
                case InitialsDER: { vRetVal = 15; break; }
                case InitialsPresupuesto: { vRetVal = 16; break; }
                case InitialsWinNomina: { vRetVal = 17; break; }
                case InitialsWinAxi: { vRetVal = 18; break; }

                case InitialsIvaEcuador: { vRetVal = 19; break; }

                case InitialsContEcuador: { vRetVal = 20; break; }
                // Upper-case spelling of ConE, giving the same ordinal; ADME and AUT below follow
                // the same pattern.
                case "CONE": { vRetVal = 20; break; }

                case InitialsAdmEcuador: { vRetVal = 22; break; }
                case "ADME": { vRetVal = 22; break; }

                case InitialsIvaPeru: { vRetVal = 23; break; }

                case InitialsContPeru: { vRetVal = 24; break; }

                case InitialsAdmPeru: { vRetVal = 26; break; }

                case InitialsGanadero: { vRetVal = 27; break; }

                case InitialsAutoriza: { vRetVal = 28; break; }
                case "AUT": { vRetVal = 28; break; }

                case InitialsSoporteInterno: { vRetVal = 30; break; }

                // Ordinals 50 and up form a separate block. ProgramInitials and ProgramName use
                // the same numbers and must stay in step.
                case InitialsSuperUtilitario: { vRetVal = 50; break; }
                case InitialsBugs: { vRetVal = 51; break; }
                case InitialsReportManager: { vRetVal = 52; break; }
                case InitialsFax: { vRetVal = 53; break; }
                case InitialsTelefono: { vRetVal = 54; break; }
                case InitialsAdmBdd: { vRetVal = 55; break; }
                case InitialsPDV: { vRetVal = 56; break; }
                case InitialsLibreria: { vRetVal = 99; break; }
                default:
                    {
                        if (valReturnZeroInDefault)
                        {
                            // The fallback goes through the one-argument overload, so it follows
                            // whatever ordinal IVA has. IVA matches its own case, so the recursion
                            // ends after one call and returns 0.
                            vRetVal = InitialsToOrdinal(InitialsIVA);
                        }
                        else
                        {
                            // -1 has no case in ProgramInitials or ProgramName; passing it there
                            // gives the ordinal 0 texts.
                            vRetVal = -1;
                        }
                        break;
                    }
            }
            return vRetVal;
        }

        public static short InitialsToOrdinal(string valInitials)
        {
            // Callers of this form never see -1, so unknown initials cannot be told apart from
            // IVA.
            return InitialsToOrdinal(valInitials, true);
        }

        //Cuando estas iniciales se cambian, se deben mover en el metodo que devuelve el ordinal. Aqui se cambian las iniciales que se muestran en pantalla, alli se cambian las iniciales que se entran en el Login. Es bueno cambiar estas que se muestran en pantalla para que queden de acuerdo a los exe.
        private static string ProgramInitials(short valOrdinal)
        {
            // Converts an ordinal back into display initials. Round trips break where texts are
            // shared: ProgramInitials(13) gives IVA, and IVA converts back to 0.
            // ProgramInitials(20) gives the mixed-case ConE, which converts back to 20.
            string vRetVal;
            switch (valOrdinal)
            {
                case 0: { vRetVal = InitialsIVA; break; }
                case 1: { vRetVal = InitialsAXI; break; }
                case 2: { vRetVal = InitialsContabilidadDOS; break; }
                case 3: { vRetVal = InitialsDPN; break; }
                case 4: { vRetVal = InitialsDPJ; break; }
                case 5: { vRetVal = InitialsFacturacion; break; }
                case 6: { vRetVal = InitialsAXP; break; }
                case 7: { vRetVal = InitialsNomina; break; }
                case 8: { vRetVal = InitialsRET; break; }
                case 9: { vRetVal = InitialsWinCont; break; }
                case 10: { vRetVal = InitialsISV; break; }
                case 11: { vRetVal = InitialsAdmInterno; break; }
                case 12: { vRetVal = InitialsSAW; break; }
                case 13: { vRetVal = InitialsWINIVA; break; }
                case 14: { vRetVal = InitialsWINRET; break; }
                case 15: { vRetVal = InitialsDER; break; }
                case 16: { vRetVal = InitialsPresupuesto; break; }
                case 17: { vRetVal = InitialsWinNomina; break; }
                case 18: { vRetVal = InitialsWinAxi; break; }

                case 19: { vRetVal = InitialsIvaEcuador; break; }

                case 20: { vRetVal = InitialsContEcuador; break; }

                case 22: { vRetVal = InitialsAdmEcuador; break; }

                case 23: { vRetVal = InitialsIvaPeru; break; }

                case 24: { vRetVal = InitialsContPeru; break; }

                case 26: { vRetVal = InitialsAdmPeru; break; }

                case 27: { vRetVal = InitialsGanadero; break; }

                case 28: { vRetVal = InitialsAutoriza; break; }

                case 30: { vRetVal = InitialsSoporteInterno; break; }

                case 50: { vRetVal = InitialsSuperUtilitario; break; }
                case 51: { vRetVal = InitialsBugs; break; }
                case 52: { vRetVal = InitialsReportManager; break; }
                case 53: { vRetVal = InitialsFax; break; }
                case 54: { vRetVal = InitialsTelefono; break; }
                case 55: { vRetVal = InitialsAdmBdd; break; }
                case 56: { vRetVal = InitialsPDV; break; }
                case 99: { vRetVal = InitialsLibreria; break; }
                default:
                    {
                        // Unknown ordinals, including -1 and the gaps, fall back to ordinal 0.
                        // Case 0 exists, so this recurses exactly once.
                        vRetVal = ProgramInitials(0);
                        break;
                    }
            }
            return vRetVal;
        }

        /// <summary>
        /// Covers the same ordinals as ProgramInitials, so ToName can pair initials and name from
        /// one number. An ordinal added to only one switch would show the IVA text on the other
        /// side.
        /// </summary>
        private static string ProgramName(short valOrdValue)
        {
            string vRetVal;
            switch (valOrdValue)
            {
                case 0:
                    {
                        vRetVal = LongNameIVA();
                        break;
                    }
                case 1:
                    {
                        vRetVal = LongNameAXI();
                        break;
                    }
                case 2:
                    {
                        vRetVal = LongNameInfoCont();
                        break;
                    }
                case 3:
                    {
                        vRetVal = LongNameDPN();
                        break;
                    }
                case 4:
                    {
                        vRetVal = LongNameDPJ();
                        break;
                    }
                case 5:
                    {
                        vRetVal = LongNameFacturacion();
                        break;
                    }
                case 6:
                    {
                        vRetVal = LongNameAXP();
                        break;
                    }
                case 7:
                    {
                        vRetVal = LongNameNomina();
                        break;
                    }
                case 8:
                    {
                        vRetVal = LongNameRet();
                        break;
                    }
                case 9:
                    {
                        vRetVal = LongNameWinCont();
                        break;
                    }
                case 10:
                    {
                        vRetVal = LongNameIsv();
                        break;
                    }
                case 11:
                    {
                        vRetVal = LongNameAdmInterno();
                        break;
                    }
                case 12:
                    {
                        vRetVal = LongNameSaw();
                        break;
                    }
                case 13:
                    {
                        vRetVal = LongNameWinIva();
                        break;
                    }
                case 14:
                    {
                        vRetVal = LongNameWinRet();
                        break;
                    }
                case 15:
                    {
                        vRetVal = LongNameDer();
                        break;
                    }
                case 16:
                    {
                        vRetVal = LongNamePresupuesto();
                        break;
                    }
                case 17:
                    {
                        // Ordinal 17 (NOMW) shows the same long name as 7 (NOM).
                        vRetVal = LongNameNomina();
                        break;
                    }
                case 18:
                    {
                        // Ordinal 18 (AXIW) shows the same long name as 1 (AXI).
                        vRetVal = LongNameAXI();
                        break;
                    }
                case 19:
                    {
                        vRetVal = LongNameIVAEcuador();
                        break;
                    }
                case 20:
                    {
                        vRetVal = LongNameContEcuador();
                        break;
                    }
                case 22:
                    {
                        vRetVal = LongNameAdmEcuador();
                        break;
                    }
                case 23:
                    {
                        vRetVal = LongNameIvaPeru();
                        break;
                    }
                case 24:
                    {
                        vRetVal = LongNameContPeru();
                        break;
                    }
                case 26:
                    {
                        vRetVal = LongNameAdmPeru();
                        break;
                    }
                case 27:
                    {
                        vRetVal = LongNameGanadero();
                        break;
                    }
                case 28:
                    {
                        vRetVal = LongNameAutoriza();
                        break;
                    }
                case 30:
                    {
                        vRetVal = LongNameSoporteInterno(); // Soporte
                        break;
                    }
                case 50:
                    {
                        vRetVal = LongNameSuperUtilitario(); // Súper Utilitario 
                        break;
                    }
                case 51:
                    {
                        vRetVal = LongNameBugs();
                        break;
                    }
                case 52:
                    {
                        vRetVal = LongNameReportManager();
                        break;
                    }
                case 53:
                    {
                        vRetVal = LongNameFax();
                        break;
                    }
                case 54:
                    {
                        vRetVal = LongNameTelefono();
                        break;
                    }
                case 55:
                    {
                        vRetVal = LongNameAdmBaseDeDatos(); // Administrador de Bases de Datos
                        break;
                    }
                case 56:
                    {
                        vRetVal = LongNamePdv();
                        break;
                    }
                case 99:
                    {
                        vRetVal = LongNameLibreria();
                        break;
                    }
                default:
                    {
                        // Mirrors the ProgramInitials fallback: one recursive call to case 0.
                        vRetVal = ProgramName(0);
                        break;
                    }
            }
            return vRetVal;
        }

        /// <summary>
        /// Builds display text from one ordinal. For example, 9 with initials gives WCO -
        /// Contabilidad para Windows, and 9 without them gives Contabilidad para Windows; an
        /// unknown ordinal gives the ordinal 0 text.
        /// </summary>
        private static string ToName(short valOrdValue, bool valWithInitials)
        {
            string vRetVal;
            if (valWithInitials)
            {
                vRetVal = ProgramInitials(valOrdValue) + " - " + ProgramName(valOrdValue);
            }
            else
            {
                vRetVal = ProgramName(valOrdValue);
            }
            return vRetVal;
        }

        /// <summary>
        /// Accepts any short; values outside the table give IVA.
        /// </summary>
        public static string ToInitials(short valOrdValue)
        {
            string vRetVal = ProgramInitials(valOrdValue);
            return vRetVal;
        }

        public static string GetProgramName(string valInitialsOfProgram)
        {
            // Runs initials → ordinal, with the zero fallback, → long name. WCO → 9 → Contabilidad
            // para Windows; PLN has no ordinal, so it gives the IVA long name.
            string vRetVal = ToName(InitialsToOrdinal(valInitialsOfProgram), false);
            return vRetVal;
        }

        // Cada vez que se va a agregar en este metodo el nombre del INI se va a cambiar el DefaultAcceso.s2p que hay en cada exe
        // en la variable IniName
        public static string IniFileName(string valInitialsOfProgram)
        {
            // Matches the raw argument exactly and case-sensitively, with no LibString.UCase step,
            // so ConE, AdmE and Aut must arrive in their constant spelling. The file names do not
            // follow the initials: WCO gives CONTABIL.INI and NOMW gives NOMINA.INI.
            string vRetVal;
            switch (valInitialsOfProgram)
            {
                case InitialsAdmInterno:
                    {
                        vRetVal = "ADMINI.INI";
                        break;
                    }
                case InitialsSAW:
                    {
                        vRetVal = "SAWDB.INI";
                        break;
                    }
                case InitialsWinCont:
                    {
                        vRetVal = "CONTABIL.INI";
                        break;
                    }
                case InitialsRET:
                    {
                        vRetVal = "RETDB.INI";
                        break;
                    }
                case InitialsIVA:
                    {
                        vRetVal = "IVADB.INI";
                        break;
                    }
                case InitialsTelefono:
                    {
                        vRetVal = "TELEFONO.INI";
                        break;
                    }
                case InitialsDPJ:
                    {
                        vRetVal = "DPJDB.INI";
                        break;
                    }
                case InitialsDER:
                    {
                        vRetVal = "DERDB.INI";
                        break;
                    }
                case InitialsBugs:
                    {
                        vRetVal = "BUGINI.INI";
                        break;
                    }
                case InitialsPDV:
                    {
                        vRetVal = "PDVDB.INI";
                        break;
                    }
                case InitialsWinAxi:
                    {
                        vRetVal = "AXIDB.INI";
                        break;
                    }
                case InitialsWinNomina:
                    {
                        vRetVal = "NOMINA.INI";
                        break;
                    }
                case InitialsLibreria:
                    {
                        vRetVal = "LIBDB.INI";
                        break;
                    }
                case InitialsPresupuesto:
                    {
                        vRetVal = "PREDB.INI";
                        break;
                    }
                case InitialsIvaEcuador:
                    {
                        vRetVal = "IVAECDB.INI";
                        break;
                    }
                case InitialsIvaPeru:
                    {
                        vRetVal = "IVAPE.INI";
                        break;
                    }
                case InitialsContEcuador:
                    {
                        vRetVal = "CONEC.INI";
                        break;
                    }
                case InitialsContPeru:
                    {
                        vRetVal = "CONPE.INI";
                        break;
                    }
                case InitialsAdmEcuador:
                    {
                        vRetVal = "ADMEC.INI";
                        break;
                    }
                case InitialsAdmPeru:
                    {
                        vRetVal = "ADMPE.INI";
                        break;
                    }
                case InitialsGanadero:
                    {
                        vRetVal = "GANDB.INI";
                        break;
                    }
                // Aut and SOIN return the same settings file as ADI, so all three initials resolve
                // to ADMINI.INI.
                case InitialsAutoriza:
                    {
                        vRetVal = "ADMINI.INI";//Esta dentro del administrativo
                        break;
                    }
                case InitialsSoporteInterno:
                    {
                        vRetVal = "ADMINI.INI";//Esta dentro del administrativo
                        break;
                    }
                default:
                    {
                        // Initials not listed here, such as AXI, NOM, SIR or LIC, get this notice
                        // text as the return value instead of an exception.
                        vRetVal = "AUN NO HA AGREGADO NOMBRE DEL INI EN LIBRERIA";
                        break;
                    }
            }
            return vRetVal;
        }

        // Cada vez que se va a agregar en este metodo el nombre del INI se va a cambiar el DefaultAcceso.s2p que hay en cada exe
        // en la variable DataBaseName,  ADEMAS de un Metodo ToLog en el Luncher del exe que marca en que proyecto se esta 
        // Ejecutado, aunque el metodo no se llame asi, pero generalmente si lo llaman, si hay problemas buscar un exe que funcione
        // e Igualar los nombres o las cosas importantes ej. los metodos, con el exe que no funciona.
        public static string DataBaseName(string valInitialsOfProgram, bool valIncludeExtensionMDB)
        {
            // Starts empty, so the append after the switch adds nothing when
            // valIncludeExtensionMDB is false.
            string vExtensionMDB = "";
            string vResult;
            if (valIncludeExtensionMDB)
            {
                vExtensionMDB = ".MDB";
            }
            // Same exact, case-sensitive match as IniFileName. The base name is not always the INI
            // name minus its extension: NOMW gives NOMDB rather than NOMINA, IVAP gives IVAPEDB
            // rather than IVAPE, and AdmE gives ADMECDB rather than ADMEC.
            switch (valInitialsOfProgram)
            {
                case InitialsAdmInterno:
                    {
                        vResult = "ADMINI";
                        break;
                    }
                case InitialsSAW:
                    {
                        vResult = "SAWDB";
                        break;
                    }
                case InitialsWinCont:
                    {
                        vResult = "CONTABIL";
                        break;
                    }
                case InitialsRET:
                    {
                        vResult = "RETDB";
                        break;
                    }
                case InitialsIVA:
                    {
                        vResult = "IVADB";
                        break;
                    }
                case InitialsTelefono:
                    {
                        vResult = "TELEFONO";
                        break;
                    }
                case InitialsDPJ:
                    {
                        vResult = "DPJDB";
                        break;
                    }
                case InitialsDER:
                    {
                        vResult = "DERDB";
                        break;
                    }
                case InitialsBugs:
                    {
                        vResult = "BUGINI";
                        break;
                    }
                case InitialsPDV:
                    {
                        vResult = "PDVDB";
                        break;
                    }
                case InitialsWinAxi:
                    {
                        vResult = "AXIDB";
                        break;
                    }
                case InitialsWinNomina:
                    {
                        vResult = "NOMDB";
                        break;
                    }
                case InitialsLibreria:
                    {
                        vResult = "LIBDB";
                        break;
                    }
                case InitialsPresupuesto:
                    {
                        vResult = "PREDB";
                        break;
                    }
                case InitialsIvaEcuador:
                    {
                        vResult = "IVAECDB";
                        break;
                    }
                case InitialsIvaPeru:
                    {
                        vResult = "IVAPEDB";
                        break;
                    }
                case InitialsContEcuador:
                    {
                        vResult = "CONEC";
                        break;
                    }
                case InitialsContPeru:
                    {
                        vResult = "CONPE";
                        break;
                    }
                case InitialsAdmEcuador:
                    {
                        vResult = "ADMECDB";
                        break;
                    }
                case InitialsAdmPeru:
                    {
                        vResult = "ADMPEDB";
                        break;
                    }
                case InitialsGanadero:
                    {
                        vResult = "GANDB";
                        break;
                    }
                case InitialsAutoriza:
                    {
                        vResult = "ADMINI";//Esta dentro del administrativo
                        break;
                    }
                case InitialsSoporteInterno:
                    {
                        vResult = "ADMINI";//Esta dentro del administrativo
                        break;
                    }
                default:
                    {
                        vResult = "AUN NO HA AGREGADO NOMBRE DE LA BASE DE DATOS EN LIBRERIA";
                        break;
                    }
            }
            // Appended after the switch, so the notice text for unknown initials also gets .MDB
            // when asked. For example, IVA with the flag gives IVADB.MDB.
            vResult = vResult + vExtensionMDB;
            return vResult;
        }
        public static string DataBaseName(string valInitialsOfProgram)
        {
            // Returns the name without an extension; for example, SAW gives SAWDB.
            string vResult = DataBaseName(valInitialsOfProgram, false);
            return vResult;
        }

        //Cada vez que se cambia algun nombre del Modelo, se debe cambiar en la incializacion del Default en s2p en la cuenta
        //del LibAccObjUtilitySAW, en la variable INI_MODEL_NAME.
        //DATO IMPORTATNTE: UN ALERTA MUY FUERTE!!! se debe evitar la creacion de archivos Modelo BDD que se llamen igual a otro
        //anterior, si se cree, entonces EL NUEVO archivo Modelo debe ser borrado de la maquina del programador que lo creo, OJO, solo de la
        //de él para que puedan seguir subiendo cambios en forma normal el elemento Mod de TFS, pero si no se hace esto los nuevos bases
        //creados van a ser hechos a partir de la base actual.
        public static string ModelDataBaseName(string valInitialsOfProgram)
        {
            // Returns the model file name with .MDB already included and has no extension flag.
            // ADI, SAW, Aut and SOIN all share DATAADM.MDB. BUG, which IniFileName and
            // DataBaseName both resolve, has no case here and gets the notice text.
            string vResult;
            switch (valInitialsOfProgram)
            {
                // Stacked labels, so both initials run the same block.
                case InitialsAdmInterno:
                case InitialsSAW:
                    {
                        vResult = "DATAADM.MDB";
                        break;
                    }
                case InitialsWinCont:
                    {
                        vResult = "DATACONT.MDB";
                        break;
                    }
                case InitialsRET:
                    {
                        vResult = "DATAWINRET.MDB";
                        break;
                    }
                case InitialsIVA:
                    {
                        vResult = "DATAIVA.MDB";
                        break;
                    }
                case InitialsTelefono:
                    {
                        vResult = "DATATEL.MDB";
                        break;
                    }
                case InitialsDPJ:
                    {
                        vResult = "DATADPJ.MDB";
                        break;
                    }
                case InitialsDER:
                    {
                        vResult = "DATADER.MDB";
                        break;
                    }
                case InitialsPDV:
                    {
                        vResult = "DATAPDV.MDB";
                        break;
                    }
                case InitialsWinAxi:
                    {
                        vResult = "DATAAXI.MDB";
                        break;
                    }
                case InitialsWinNomina:
                    {
                        vResult = "DATANOM.MDB";
                        break;
                    }
                case InitialsLibreria:
                    {
                        vResult = "DATALIB.MDB";
                        break;
                    }
                case InitialsPresupuesto:
                    {
                        vResult = "DATAPRE.MDB";
                        break;
                    }

                case InitialsIvaEcuador:
                    {
                        vResult = "DATAIVAEC.MDB";
                        break;
                    }

                case InitialsIvaPeru:
                    {
                        vResult = "DATAIVAPE.MDB";
                        break;
                    }

                case InitialsContEcuador:
                    {
                        vResult = "DATACONEC.MDB";
                        break;
                    }

                case InitialsContPeru:
                    {
                        vResult = "DATACONPE.MDB";
                        break;
                    }

                case InitialsAdmEcuador:
                    {
                        vResult = "DATAADMEC.MDB";
                        break;
                    }

                case InitialsAdmPeru:
                    {
                        vResult = "DATAADMPE.MDB";
                        break;
                    }

                case InitialsGanadero:
                    {
                        vResult = "DATAGAN.MDB";
                        break;
                    }

                case InitialsAutoriza:
                    {
                        vResult = "DATAADM.MDB";//Esta dentro del administrativo
                        break;
                    }

                case InitialsSoporteInterno:
                    {
                        vResult = "DATAADM.MDB";//Esta dentro del administrativo
                        break;
                    }

                default:
                    {
                        // Unlike the known cases, this text carries no .MDB suffix.
                        vResult = "AUN NO HA AGREGADO NOMBRE DE LA BASE DE DATOS INICIAL EN LIBRERIA";
                        break;
                    }
            }
            return vResult;
        }

        /// <summary>
        /// Returns true when either the country text or the initials match. The country is tested
        /// first, so ("IVA", "EC") is true even though IVA is not one of IVAE, ConE or AdmE. The
        /// initials are compared to those constants through LibString.S1IsEqualToS2.
        /// </summary>
        public static bool IsEcuadorProduct(string valInitiasOfProduct, string valCountry)
        {
            bool vResult = false;
            if (LibString.S1IsEqualToS2(valCountry, "ECUADOR") || LibString.S1IsEqualToS2(valCountry, "EC"))
            {
                vResult = true;
            }
            else if (LibString.S1IsEqualToS2(valInitiasOfProduct, InitialsAdmEcuador)
                || LibString.S1IsEqualToS2(valInitiasOfProduct, InitialsContEcuador)
                || LibString.S1IsEqualToS2(valInitiasOfProduct, InitialsIvaEcuador))
            {
                vResult = true;
            }
            return vResult;
        }

        public static bool IsEcuadorProduct(string valInitiasOfProduct)
        {
            // Initials-only form that forwards an empty country to the two-argument check.
            return IsEcuadorProduct(valInitiasOfProduct, "");
        }

        /// <summary>
        /// Follows the same two-step rule as IsEcuadorProduct, with PERU or PE as the country and
        /// IVAP, CONP or ADMP as the initials. A country match alone returns true whatever the
        /// initials are.
        /// </summary>
        public static bool IsPeruProduct(string valInitiasOfProduct, string valCountry)
        {
            bool vResult = false;
            if (LibString.S1IsEqualToS2(valCountry, "PERU") || LibString.S1IsEqualToS2(valCountry, "PE"))
            {
                vResult = true;
            }
            else
                if (LibString.S1IsEqualToS2(valInitiasOfProduct, InitialsAdmPeru)
                    || LibString.S1IsEqualToS2(valInitiasOfProduct, InitialsContPeru)
                    || LibString.S1IsEqualToS2(valInitiasOfProduct, InitialsIvaPeru))
            {
                vResult = true;
            }
            return vResult;
        }

        public static bool IsPeruProduct(string valInitiasOfProduct)
        {
            // Initials-only form that forwards an empty country to the two-argument check.
            return IsPeruProduct(valInitiasOfProduct, "");
        }
    }

}
