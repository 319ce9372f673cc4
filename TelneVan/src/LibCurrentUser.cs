/*
 * Holds the signed-in user's profile, status, session id and permission collection in static
 * fields shared by the whole process, and exposes them through static properties.
 * InitCollectionUserSecurity has to run before any access check: it keeps the given collection and
 * adds module/action entries to it, all with access false. HasAccessTo and
 * HasAccessToGroupOfActions are instance methods, but they read the static collection, so every
 * instance sees the same permissions. SetValuesOfInternalProperties stores the session id here and
 * copies the user name and session id to the report class.
 */
using TelneVan.CommonModules;

public class LibCurrentUser {
    /// <summary>
    /// Static storage means one current user per process; every instance and static member reads
    /// and writes these same values.
    /// </summary>
    private static string mUserName = "";
    private static string mFirstAndLastName = "";
    private static string mUserPassword = "";
    private static string mCargo = "";
    private static string mEMail = "";
    private static eUserStatus mStatus = eUserStatus.UsrActivo;
    private static bool mIsSuperviser = false;
    private static string mNameLastUsedCompany = "";
    /// <summary>
    /// Unlike the other strings, these two start as null rather than empty.
    /// </summary>
    private static string mLastUsedMFCList;
    private static string mSesionId;
    /// <summary>
    /// Stays null until InitCollectionUserSecurity or the setter assigns it; both access checks
    /// index into it, so it must be assigned before they are called.
    /// </summary>
    private static LibCollGUserSecurityLevels mGUserSecurityLevels = null;


    /// <summary>
    /// The constructor touches no state; an instance is only needed to call the virtual access
    /// checks.
    /// </summary>
    public LibCurrentUser() {
    }

    public static string UserName { get { return mUserName; } set { mUserName = value; } }

    public static string FirstAndLastName { get { return mFirstAndLastName; } set { mFirstAndLastName = value; } }

    public static string UserPassword { get { return mUserPassword; } set { mUserPassword = value; } }

    public static string Cargo { get { return mCargo; } set { mCargo = value; } }

    public static string EMail { get { return mEMail; } set { mEMail = value; } }

    public static eUserStatus StatusAsEnum { get { return mStatus; } set { mStatus = value; } }

    /// <summary>
    /// Each read creates a new LibEUserStatus and converts the enum's integer value to display
    /// text; StatusAsDB does the same to get the stored form.
    /// </summary>
    public static string StatusAsStr => new LibEUserStatus().ToString((int)mStatus);

    public static string StatusAsDB => new LibEUserStatus().ToDBValue((int)mStatus);

    public static bool IsSuperviser { get { return mIsSuperviser; } set { mIsSuperviser = value; } }

    public static string NameLastUsedCompany { get { return mNameLastUsedCompany; } set { mNameLastUsedCompany = value; } }

    public static string LastUsedMFCList { get { return mLastUsedMFCList; } set { mLastUsedMFCList = value; } }

    /// <summary>
    /// Read-only here; it changes only through SetSesionId or SetValuesOfInternalProperties.
    /// </summary>
    public static string SesionId => mSesionId;

    public static LibCollGUserSecurityLevels GUserSecurityLevels { get { return mGUserSecurityLevels; } set { mGUserSecurityLevels = value; } }

    /*******************************************************************************************************************
    *																													*
    * Inicializamos la coleccion con todos los permisos de acceso posibles													*
    *																													*
    *******************************************************************************************************************/
    public static void InitCollectionUserSecurity(LibCollGUserSecurityLevels valCollUserSecurityLevels) {
        // The caller's collection is kept by reference, so the entries added below also appear in
        // the object the caller holds.
        mGUserSecurityLevels = valCollUserSecurityLevels;

        // Action names come from LibECommonProjectActions.ToString, so callers of the access
        // checks must pass the same text to find these entries.
        mGUserSecurityLevels.Add("Tablas", LibECommonProjectActions.ToString(eCommonProjectActions.PaConsultar), false);
        mGUserSecurityLevels.Add("Tablas", LibECommonProjectActions.ToString(eCommonProjectActions.PaInsertar), false);
        mGUserSecurityLevels.Add("Tablas", LibECommonProjectActions.ToString(eCommonProjectActions.PaModificar), false);
        mGUserSecurityLevels.Add("Tablas", LibECommonProjectActions.ToString(eCommonProjectActions.PaEliminar), false);

        mGUserSecurityLevels.Add("Respaldo", LibECommonProjectActions.ToString(eCommonProjectActions.PaRespaldar), false);
        mGUserSecurityLevels.Add("Respaldo", LibECommonProjectActions.ToString(eCommonProjectActions.PaRestaurar), false);

        mGUserSecurityLevels.Add("Usuario", LibECommonProjectActions.ToString(eCommonProjectActions.PaConsultar), false);
        mGUserSecurityLevels.Add("Usuario", LibECommonProjectActions.ToString(eCommonProjectActions.PaInsertar), false);
        mGUserSecurityLevels.Add("Usuario", LibECommonProjectActions.ToString(eCommonProjectActions.PaModificar), false);
        mGUserSecurityLevels.Add("Usuario", LibECommonProjectActions.ToString(eCommonProjectActions.PaEliminar), false);
        mGUserSecurityLevels.Add("Usuario", LibECommonProjectActions.ToString(eCommonProjectActions.PaActivar), false);
        mGUserSecurityLevels.Add("Usuario", LibECommonProjectActions.ToString(eCommonProjectActions.PaDesactivar), false);
        // These last three Usuario actions are literal strings rather than enum names.
        mGUserSecurityLevels.Add("Usuario", "Insertar Copia", false);
        mGUserSecurityLevels.Add("Usuario", "Procesos Especiales", false);
        mGUserSecurityLevels.Add("Usuario", "Reasignar Password", false);
    }

    /*******************************************************************************************************************
    *																													*
    * Retorna true si tiene acceso a una Action de un Modulo determinado, false en el caso contrario					*
    *																													*
    *******************************************************************************************************************/
    public virtual bool HasAccessTo(string valProjectModule, string valProjectAction) {
        bool result = false;
        LibItemGUserSecurityLevels oItemGUserSecurityLevels;

        // A module/action pair that the collection does not find yields null, which counts as no
        // access.
        oItemGUserSecurityLevels = mGUserSecurityLevels[valProjectModule, valProjectAction];
        if (oItemGUserSecurityLevels != null) {
            result = oItemGUserSecurityLevels.HasAccess;
        }

        return result;
    }

    /*******************************************************************************************************************
    *																													*
    * Retorna true si tiene acceso a tolas las Actions de un Modulo determinado, false en el caso contrario				*
    *																													*
    *******************************************************************************************************************/
    public virtual bool HasAccessToGroupOfActions(string valProjectModule, string[] valProjectActions) {
        LibItemGUserSecurityLevels oItemGUserSecurityLevels;
        bool result = false;
        bool hasAccess;

        // Example: with actions Consultar (allowed) and Insertar (denied), i=0 sets result true,
        // and i=1 sets result false and stops the loop. An empty array skips the loop and returns
        // false.
        for (int i = 0; i < valProjectActions.Length; i++) {
            hasAccess = false;
            oItemGUserSecurityLevels = mGUserSecurityLevels[valProjectModule, valProjectActions[i]];
            if (oItemGUserSecurityLevels != null) {
                hasAccess = oItemGUserSecurityLevels.HasAccess;
            }
            if (i > 0) {
                // Result can only still be true here, because any earlier denial would already
                // have ended the loop.
                result = hasAccess == false ? false : result;
            } else {
                result = hasAccess;
            }

            if (hasAccess == false) {
                break;
            }
        } //for

        return result;
    }

    internal static void SetSesionId(string valNewValue) {
        mSesionId = valNewValue;
    }

    public static void SetValuesOfInternalProperties(string valUserName, string valSessionID) {
        // Only the session id is kept in this class; the user name goes to LibARReport and does
        // not update mUserName.
        SetSesionId(valSessionID);
        TelneVan.Base.LibARReport.CurrentUserName = valUserName;
        TelneVan.Base.LibARReport.CurrentUserSesionId = valSessionID;
    }
}
