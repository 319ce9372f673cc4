/*
 * Builds the catalog of security roles a program exposes, as module/action pairs optionally tagged
 * with a functional group and a numeric group level. A caller starts with StartDefinition, adds
 * its own roles with Add, then calls a CloseDefinition overload, which sorts them, appends the
 * standard groups it is asked for and snapshots the result into OriginalLevels. Both lists are
 * static, so every instance writes to the same catalog, and the static Levels and OriginalLevels
 * properties read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelneVan.Aos.Base;

namespace TelneVan.Aos.Uil.Usal
{
    public sealed class LibSecurityLevels
    {
        #region Declarations
        /// <summary>
        /// Static storage shared by all instances; null until StartDefinition, so Add and
        /// CloseDefinition need it called first.
        /// </summary>
        private static List<CustomRole> _Levels;
        private static List<CustomRole> _OriginalLevels;
        #endregion

        #region Constructors
        public LibSecurityLevels()
        {
            
        }
        #endregion
 
        #region Declaration Methods

        /// <summary>
        /// Discards any earlier definition by replacing both lists.
        /// </summary>
        public void StartDefinition()
        {
            _Levels = new List<CustomRole>();
            _OriginalLevels = new List<CustomRole>();
        }

        #region CloseDefinition

        /// <summary>
        /// Adds the general tables, maintenance and security groups but not system configuration.
        /// </summary>
        public void CloseDefinition()
        {
            CloseDefinition(true, true, true);
        }

        public void CloseDefinition(bool valAddGroupTablasGenerales, bool valAddGroupMantenimiento, bool valAddGroupSeguridad)
        {
            CloseDefinition(valAddGroupTablasGenerales, valAddGroupMantenimiento, valAddGroupSeguridad, false);
        }

        public void CloseDefinition(bool valAddGroupTablasGenerales, bool valAddGroupMantenimiento, bool valAddGroupSeguridad, bool valAddGroupConfiguracionDeSistema)
        {
            // Sorts only the caller's roles; roles appended below stay in append order.
            _Levels.Sort();
            // maxLevel is taken once, then bumped locally for each group that needs a new level.
            int maxLevel = MaxGroupLevel();
            int groupLevel;

            if (valAddGroupTablasGenerales)
            {
                groupLevel = GetGroupLevel("Tablas Generales");
                // A missing group (-1) or one at level 0 gets the next free level. Example: caller
                // roles top out at 3 and none of the groups exist; the default overload gives
                // Tablas Generales 4, Mantenimiento 5 and Seguridad 6.
                if (!(groupLevel > 0))
                {
                    maxLevel++;
                    groupLevel = maxLevel;
                }

                // Add does not check for existing module/action pairs, so a pair the caller
                // already defined appears twice.
                Add("Tablas", "Consultar", "Tablas Generales", groupLevel);
                Add("Tablas", "Insertar", "Tablas Generales", groupLevel);
                Add("Tablas", "Modificar", "Tablas Generales", groupLevel);
                Add("Tablas", "Eliminar", "Tablas Generales", groupLevel);
            }

            if (valAddGroupMantenimiento)
            {
                groupLevel = GetGroupLevel("Mantenimiento");
                if (!(groupLevel > 0))
                {
                    maxLevel++;
                    groupLevel = maxLevel;
                }
                Add("Respaldo", "Respaldar", "Mantenimiento", groupLevel);
                Add("Respaldo", "Restaurar", "Mantenimiento", groupLevel);
            }

            if (valAddGroupConfiguracionDeSistema)
            {
                groupLevel = GetGroupLevel("Configuración de Sistema");
                if (!(groupLevel > 0))
                {
                    maxLevel++;
                    groupLevel = maxLevel;
                }
                Add("Envío de Correo", "Modificar", "Configuración de Sistema", groupLevel);
                Add("Configuración de Impresión", "Modificar Modelo de Impresora", "Configuración de Sistema", groupLevel);
                Add("Configuración de Impresión", "Restablecer Modelo de Impresora", "Configuración de Sistema", groupLevel);
            }

            if (valAddGroupSeguridad)
            {
                groupLevel = GetGroupLevel("Seguridad");
                if (!(groupLevel > 0))
                {
                    maxLevel++;
                    groupLevel = maxLevel;
                }
                Add("Usuario", "Consultar", "Seguridad", groupLevel);
                Add("Usuario", "Insertar", "Seguridad", groupLevel);
                Add("Usuario", "Modificar", "Seguridad", groupLevel);
                Add("Usuario", "Eliminar", "Seguridad", groupLevel);
                Add("Usuario", "Activar", "Seguridad", groupLevel);
                Add("Usuario", "Desactivar", "Seguridad", groupLevel);
                Add("Usuario", "Insertar Copia", "Seguridad", groupLevel);
                Add("Usuario", "Procesos Especiales", "Seguridad", groupLevel);
                Add("Usuario", "Reiniciar Password", "Seguridad", groupLevel);
            }
            // Copies each role into a new CustomRole, so OriginalLevels keeps the closing values
            // even if entries in Levels are later changed.
            _OriginalLevels = _Levels.ConvertAll(i => new CustomRole(i.Module, i.Action, i.Group, i.GroupLevel));
        }

        #endregion

        public void Add(string valModule, string valAction)
        {
            _Levels.Add(new CustomRole(valModule, valAction));
        }

        public void Add(string valModule, string valAction, string valGroup, int valGroupLevel)
        {
            _Levels.Add(new CustomRole(valModule, valAction, valGroup, valGroupLevel));
        }
        #endregion

        #region Accessor Methods
        public static List<CustomRole> Levels
        {
            get { return _Levels; }
        }
        public static List<CustomRole> OriginalLevels
        {
            get { return _OriginalLevels; }
        }
        /// <summary>
        /// Returns 0 for an empty list through DefaultIfEmpty; Distinct does not change the
        /// maximum.
        /// </summary>
        public int MaxGroupLevel()
        {
            int result = -1;
            var i = (from p in _Levels
                     select p.GroupLevel).Distinct();
            result = i.DefaultIfEmpty(0).Max();
            return result;
        }

        /// <summary>
        /// Returns the level of the first role whose Group equals the name ignoring case, or -1
        /// when none matches.
        /// </summary>
        public int GetGroupLevel(string valFunctionalGroup)
        {
            int result = -1;
            CustomRole role = _Levels.FirstOrDefault(p => p.Group.Equals(valFunctionalGroup, StringComparison.CurrentCultureIgnoreCase));
            if (role != null)
                result = role.GroupLevel;

            return result;
        }

        #endregion
    }
}
