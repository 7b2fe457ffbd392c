using System;

namespace Taldavo
{
    public class ptcDef
    {
        public enum DirCodes
        {
            READ = 0x52,                                //'R'
            WRITE = 0x57,                               //'W'
        }

        //Mano de protocolo de intercambio.
        public enum GroupCmdCodes
        {
            GENERAL = 0x47,                             //'G' - Mano de Comando.
            CONNECTION = 0x52,                          //'R' - Mano de Comando Conexión.
            CONFIG = 0x43,                              //'C' - Mano de Comando Configuración.
            TEST = 0x54,                                //'T' - Mano de Comando Test.
            ACQUISITION = 0x41,                         //'A' - Mano de Comando Adquisición.
        }

        //Flag de control del protocolo de intercambio.
        public enum FlagCodes
        {
            NONE = 0x4E,                                //'N' - Flag control protocolo NONE
            I_FAIL = 0x46,                              //'F' - Flag control protocolo FAIL.
            I_ERR = 0x45,                               //'E' - Flag control protocolo ERROR.
            INIT = 0x49,                                //'I' - Flag control protocolo INIT. Inicio de mensaje.
            /// <summary>
            /// CONTINUE (0x43) equals GroupCmdCodes.CONFIG and ModeCodes.CONFIGURATION. The enums
            /// overlap in value, so a raw byte only has meaning once the field it was read from is
            /// known.
            /// </summary>
            CONTINUE = 0x43,                            //'C' - Flag control protocolo CONTINUE. Comando continua
            MULTIPLE = 0x4D,                            //'M' - Flag control protocolo MULTIPLE. Comando multiple.
            /// <summary>
            /// END and I_ERR share 0x45, and E_DENY and ACK share 0x41. Value to enum lookups
            /// (ToString, Enum.GetName, switch on the raw byte) cannot tell these pairs apart, so
            /// flag meaning has to come from its position in the frame, not from the value alone.
            /// </summary>
            END = 0x45,                                 //'E' - Flag control protocolo END. Fin de mensaje.
            ACK = 0x41,                                 //'A' - Flag control ACK.
            I_DENY = 0x53,                              //'S' - Flag control DENY.
            /// <summary>
            /// Same byte as ACK; see above.
            /// </summary>
            E_DENY = 0x41,                              //'A' - Flag control DENY.
        }

        //Estados de respuesta
        public enum StatusCodes
        {
            UNK = 0x00,                                 //Status desconocido.
            OK = 0x4B,                                  //'K' - Ok.
            BUSY = 0x42,                                //'B' - Ocupado, no acepta comando.
            FAIL = 0x46,                                //'F' - Falla commando.
        };
        /// <summary>
        /// Parallel arrays: STATUS_CODES[i] is described by STATUS_CODES_STR[i]. Adding or
        /// reordering an entry in one array needs the same change in the other, or lookups by index
        /// show the wrong text or run past the end.
        /// </summary>
        public static StatusCodes[] STATUS_CODES = { StatusCodes.UNK, StatusCodes.OK, StatusCodes.BUSY, StatusCodes.FAIL };
        public static String[] STATUS_CODES_STR = { "Desconocido", "OK", "Ocupado", "Falla" };

        //Modos de trabajo
        public enum ModeCodes
        {
            NORMAL = 0x4E,                              // Modo Normal ok = 0x4E'N'
            CONFIGURATION = 0x43,                       // Modo Configuración ok = 0x43'C'
            TEST = 0x54,                                // Modo Test ok = 0x54'T'
            CALIBRATION = 0x53,                         // Modo Calibración ok = 0x53'S'
            ACQUISITION = 0x41,                         // Modo Adquisición ok = 0x41'A'
            UPGRADE = 0x55,                             // Modo Actualizacion 0x55 'U'
        };
        /// <summary>
        /// Parallel to MODE_CODES_STR by index; both arrays must keep the same length and order.
        /// </summary>
        public static ModeCodes[] MODE_CODES = { ModeCodes.NORMAL, ModeCodes.CONFIGURATION, ModeCodes.TEST,
                                                 ModeCodes.CALIBRATION, ModeCodes.ACQUISITION, ModeCodes.UPGRADE };
        public static String[] MODE_CODES_STR = { "Normal", "Configuración", "Prueba", "Calibración", "Adquisición",
                                                    "Actualización"};
        //FUNCIONAMIENTO PTC
        public const byte FUNCTION_PTC_ENABLE = 0x80;                // Habilitación de funcionalidad.
        /// <summary>
        /// Bit layout of a function byte: bit 7 enabled, bit 6 active, bits 0-5 the FunctionsCode
        /// type. For example 0xC1 is enabled, active, type 1 (FUNC_LAPTIME).
        /// </summary>
        public const byte FUNCTION_PTC_ACTIVE = 0x40;                // Funcionalidad activa.
        /// <summary>
        /// Six bits allow type values 0 to 63. Mask with this before comparing against
        /// FunctionsCode, or the enable/active bits make the comparison fail.
        /// </summary>
        public const byte FUNCTION_PTC_MASK_TYPE = 0x3F;             // Máscara de 6 bits tipos de funcionalidad.
        public enum FunctionsCode
        {
            FUNC_ACQUISITION = 0,                       // Funcionalidad adquisición PTC.
            FUNC_LAPTIME = 1,                           // Funcionalidad tiempo de vuelta PTC.
        }
        /// <summary>
        /// Index-parallel to FUNCTIONS_PTC_STR. The enum values are 0 and 1, so the value also
        /// works as the index.
        /// </summary>
        public static byte[] FUNCTIONS_PTC = { (byte)FunctionsCode.FUNC_ACQUISITION, (byte)FunctionsCode.FUNC_LAPTIME };
        public static String[] FUNCTIONS_PTC_STR = { "Adquisición", "Tiempo de Vuelta" };

        public enum FunctionsCodeADZ
        {
            FUNC_BASE = 0,                              // Funcionalidad base ADZ.
            FUNC_ACQUISITION_FULL = 1,                          // Funcionalidad adquisición FULL del ADZ.
            FUNC_LAPTIME = 2,                                   // Funcionalidad tiempo de vuelta del ADZ.
            FUNC_ACQUISITION_BASIC = 3,                         // Funcionalidad adquisición BASIC.
        }
        /// <summary>
        /// Values 0 to 3 match their array positions, so FUNCTIONS_ADZ_STR can be indexed directly
        /// by code. Inserting a code out of order breaks that.
        /// </summary>
        public static byte[] FUNCTIONS_ADZ = { (byte)FunctionsCodeADZ.FUNC_BASE,
                                                     (byte)FunctionsCodeADZ.FUNC_ACQUISITION_FULL,
                                                     (byte)FunctionsCodeADZ.FUNC_LAPTIME,
                                                     (byte)FunctionsCodeADZ.FUNC_ACQUISITION_BASIC
                                                   };
        public static String[] FUNCTIONS_ADZ_STR = { "Base", "Adquisición (FULL)", "Tiempo de Vuelta", "Adquisición (BASIC)" };
        //FEATURES ADZ
        public enum FeatureCodeAdz
        {
            BASE = 0,                              // Funcionalidad base ADZ.
            ACQUISITION_FULL = 1,                          // Funcionalidad adquisición FULL del ADZ.
            LAPTIME = 2,                                   // Funcionalidad tiempo de vuelta del ADZ.
            ACQUISITION_BASIC = 3,                         // Funcionalidad adquisición BASIC.
        }
        // Enumerado para los modos de los features.
        public enum FeatureMode
        {
            DISABLED = 0,                               // los features no estan accesibles.
            DEMO = 1,                                   // los features estan accesibles en modo demo.
            MEMBERSHIP = 2,                             // los features estan accesibles en modo membership.
            PERMANENT = 3,                              // los features estan accesibles en modo permanente.
        }
        /// <summary>
        /// FeatureCodeAdz repeats the numbering of FunctionsCodeADZ (0 to 3); if one enum is
        /// renumbered, the other must be kept in step. Index-parallel to FEATURES_ADZ_STR.
        /// </summary>
        public static byte[] FEATURES_ADZ = { (byte)FeatureCodeAdz.BASE, (byte)FeatureCodeAdz.ACQUISITION_FULL,
            (byte)FeatureCodeAdz.LAPTIME, (byte)FeatureCodeAdz.ACQUISITION_BASIC };
        public static String[] FEATURES_ADZ_STR = { "Base", "Adquisición-FULL", "Tiempo de Vuelta", "Adquisición-BASIC" };


        // Códigos válidos.
        [Flags]
        public enum FeatureState
        {
            DISABLED = 0x00,
            ENABLED = 0x01,
        }

        /**********************************************
         * Comandos
         **********************************************/
        //Comandos Generales.
        public enum CmdGeneralCodes
        {
            /// <summary>
            /// The quoted letters in these comments do not match the numeric values; the byte sent
            /// on the wire is the enum value.
            /// </summary>
            STATUS = 0x01,                              //'l' - Comando consulta estado de operación.
            MODE = 0x02,                                //'m' - Comando seleccion modo de trabajo.
            CANCEL_TASK = 0x04,                         //'h' - Comando cancelar y salirse del estado actual.
        }
        //Comandos Conexión.
        public enum CmdCnxCodes
        {
            AUTHENTIC = 0x02,                           //'n' - Consulta nombre y version del programador.
            IDENT = 0x03,                               //'c' - Consulta identificacion del ptc.
        }
        //Comandos Configuración
        public enum CmdCnfCodes
        {
            /// <summary>
            /// STRUCT and INFO_GRAL are different commands (0x01 and 0x02) even though both
            /// comments describe the main configuration structure.
            /// </summary>
            STRUCT = 0x01,								//'s' - Lee y escribe la estructura principal de configuración, arreglo 1 de 822 bytes.
            INFO_GRAL = 0x02,							//'i' - Lee y escribe la estructura principal de configuración, arreglo 1 de 702 bytes.
            RTC = 0x03,									//'f' - Lee y escribe la fecha y horas en el rtc.
            CODIGOS = 0x04,								//'u' - Lee y escribe codigos de chequeo, errores, etc...
            S_DEFAULT = 0x05,							//'d' - Selecciona los valores por defecto en memoria de la estructura principal de configuración.
            SET_SERIAL = 0x06,							//'e' - establece el nro de serie en forma definitiva
            SET_USER = 0x07,							//'x' - establece el nombre de usuario y password.
            SET_NPLACA = 0x08,							//'n' - establece el nro de placa o codigo de identificación.
            GEN_SIGNAL = 0x09,							//'g' - Configura el generador de pulsos/provoca un evento àra el generador señal externa.
            CONFIG_MULTIGEN = 0x0A,						//'M' - Configura Multigenerador.
            MULTIGEN_SIG = 0x0B,						//'m' - Escribe datos sobre tabla de señales al generador múltiple.
            GRAPHICS = 0x0C,							//'b' - Almacena/lee informacion de graficos.
            CALIB = 0x0D,								//'B' - Almacena/lee informacion de calibracion
            SETTINGS = 0x0E,                            //'t' - lee/escribe informacion de configuración bloque 2.
            GRAPHICS_RSV = 0x0F,						//'h' - reservado
            PARAM = 0x10,                               //'p' - lee/escribe información de parámetros configurados.
            LAPS = 0x11,                                //'l' - lee/escribe información de laps & comandos.
            MEMBERSHIP = 0x12,                          //'q' - Escribe membresia SafeNet.
            FEATURES = 0x13,                            //'v' - lee/escribe información de los feature activados al ADZ.
            CIRCUITS = 0x14,                            //'k' - lee información de circuitos de la clase de usuario
        }
        //Comandos Test.
        public enum CmdTestCodes
        {
            RTCHN = 0x01,                               //'q' - Lee canales y estados. (Debe estar en modo test).
            REALTIME = 0x02,                            //'z' - Comando tiempo real. (Debe estar en modo test).
            PNP = 0x03,                                 //'w' - Test Pedn Pedf.
            DISPLAY = 0x04,                             //'g' - Test display (Debe estar en modo de emisor de mensaje).
        }
        //Comandos Adquisición.
        public enum CmdAdqCodes
        {
            ADQ_LIST = 0x01,                            //'a' - Lee listado de adquisiciones.
            ADQ_FILE = 0x02,                            //'f' - Lee tamaño y modo del archivo (doc/pap/todo).
            ADQ_DEL_ALL = 0x03,                         //'e' - Borrar todos los archivos.
            ADQ_DEL_FILE = 0x04,                        //'g' - Borrar un archivo determinado. Trama con el nombre del archivo a borrar.
            STS_MEMORY = 0x05,                          //'p' - Lee el estado de la memoria.

        }
        /**********************************************
         * Identificacion del Equipo
         **********************************************/
        [Flags]
        // Máscara de 32 bits niveles de accesos.
        public enum AccessMask
        {
            NONE = 0x00000000,
            DONWLOAD = 0x00000001,
            UPGRADE = 0x00000002,
            CONFIG = 0x00000004,
            USER_PASS = 0x00000008,
            VALUE_CH = 0x00000010,
            NSERIE = 0x00000020,
            SCORING = 0x00000040,
            DEL_FILES = 0x00000080,
            RTC = 0x00000100,
            INFO = 0x00000200,
            GRAPHICS = 0x00000400,
            DEFAULT = 0x00000800,
            /// <summary>
            /// TECH_MASK covers the low 16 bits, so it takes in every bit above as well as the
            /// 0x1000-0x8000 bits that have no name.
            /// </summary>
            TECH_MASK = 0x0000FFFF,
            
            USERS = 0x00010000,
            /// <summary>
            /// ADMIN_MASK is the low 24 bits: all technician rights plus USERS and any other bit in
            /// 0x00FF0000.
            /// </summary>
            ADMIN_MASK = 0x00FFFFFF,

            BOARD = 0x01000000,
            /// <summary>
            /// Skips 0x02000000; no name uses that bit.
            /// </summary>
            CALIB_AD = 0x04000000,

            /// <summary>
            /// SUPER_MASK sets every bit except bit 31, which keeps the value positive in the
            /// int-based enum. BOARD and CALIB_AD fall only within this mask. Bit 0x02000000 has no
            /// name.
            /// </summary>
            SUPER_MASK = 0x7FFFFFFF,
        }
        /**********************************************
         * Configuración 
         **********************************************/
        public const byte FADQ_TAM_INIEND = 9;       // Tamaño máximo del inicio y fin del archivo de adquisición.
        public const char FADQ_INI_DATA0 = '$';       // Identificador de comienzo de datos del archivo de adquisición.
        public const char FADQ_INI_DATA1 = '$';       // Identificador de comienzo de datos del archivo de adquisición.
        public const char FADQ_END_DATA0 = '$';       // identificador de fin de datos del archivo de adquisición.
        public const char FADQ_END_DATA1 = '$';       // identificador de fin de datos del archivo de adquisición.

        public const byte FADQ_TAM_ID_BLOCK = 10;    // Identificacion de bloques en el archivo de adquisición.
        /// <summary>
        /// 14 = FADQ_TAM_ID_BLOCK (10) + 4.
        /// </summary>
        public const byte FADQ_TAM_ENC_BLOCK = 14;   // Encabezado de bloques.

        public const byte FADQ_TAM_ID_CAMPO = 10;    // Identificacion de campos en el archivo de adquisición.
        public const byte FADQ_TAM_NAME_CAMPO = 15;  // Nombre camponen el archivo de adquisición.
        /// <summary>
        /// 29 = FADQ_TAM_ID_CAMPO (10) + FADQ_TAM_NAME_CAMPO (15) + 4. Change the parts and this
        /// total together.
        /// </summary>
        public const byte FADQ_TAM_ENC_CAMPO = 29;   // Encabezado de campos en el archivo de adquisición.

        public const byte FADQ_TAM_ID_SUBG = 10;    // Identificacion subgrupo en el archivo de adquisición.
        public const byte FADQ_TAM_NAME_SUBG = 15;  // Nombre subgrupo en el archivo de adquisición.
        /// <summary>
        /// 27 = FADQ_TAM_ID_SUBG (10) + FADQ_TAM_NAME_SUBG (15) + 2.
        /// </summary>
        public const byte FADQ_TAM_ENC_SUBG = 27;   // Encabezado campo en el archivo de adquisición.

        public const byte FADQ_TAM_CH_ID_HARD = 4;   // Identificación de hardware del canal.
        public const byte FADQ_TAM_CH_NAME = 15;     // Identificación con nombre de canal.
        public const byte FADQ_TAM_CH_UNIDAD = 7;    // Identificación unidad del canal.
        public const byte FADQ_TAM_DASH_MSG = 25;    // Tamaño de mensaje del dash.
        /// <summary>
        /// The channel header sizes differ by one byte between the configuration layout (31) and
        /// the acquisition layout (30). Each must be used with its own layout.
        /// </summary>
        public const byte FADQ_TAM_CH_ENC = 31;      // Encabezado canal.
        public const byte FADQ_TAM_CH_ENC_ADQ = 30;  // Encabezado canal.

        /// <summary>
        /// Block indices 0 to 4. Each one pairs with the FADQ_BLOCK_*_NAME constant of the same
        /// suffix below.
        /// </summary>
        public const byte FADQ_BLOCK_INFO_GRAL = 0;	//  INFORMACION GENERAL	
        public const byte FADQ_BLOCK_CONFIG = 1;		//  CONFIGURACION		
        public const byte FADQ_BLOCK_ADQ = 2;		    //  ADQUISICION			
        public const byte FADQ_BLOCK_RESULT = 3;		//  RESULTADO			
        public const byte FADQ_BLOCK_PARAM_PLOT = 4;      //  PARAMETROS GENGRAF	

        public const String FADQ_BLOCK_INFO_GRAL_NAME = "INFO GRAL";	//  INFORMACION GENERAL	
        public const String FADQ_BLOCK_CONFIG_NAME = "CONFIG";		    //  CONFIGURACION		
        /// <summary>
        /// The acquisition block is stored under the name "MUESTREO", not "ADQUISICION"; matching
        /// on the stored name must use this string.
        /// </summary>
        public const String FADQ_BLOCK_ADQ_NAME = "MUESTREO";		    //  ADQUISICION			
        public const String FADQ_BLOCK_RESULT_NAME = "RESULT";		    //  RESULTADO			
        public const String FADQ_BLOCK_PARAM_PLOT_NAME = "PARAMPLOT";    //  PARAMETROS GENGRAF	

        public const int TAM_NAME_FILE_STR_CMP = 7;  // Tamaño máximo del nombre del stream de campo.
        public const int TAM_NAME_FILE_PLOT_NO_EXT = 22;

        /**************************************
         * TIPO DATO COMPRIMIDO PARA TRANSMITIR
         **************************************/
        public const char TDATA_CH_FLOAT = 'F';       // Flotante.
        public const char TDATA_CH_BYTE = 'B';       // BYTE.
        public const char TDATA_CH_CALENDAR = 'H';       // Calendario.
        public const char TDATA_CH_FLOAT_CALIB = 'M';       // Flotante con calibraciones.
        public const char TDATA_CH_CANBUS_MONITOR = 'P';    // Canbus Monitor

        /**************************************
         * Soportes versiones de firmware y device.
         **************************************/
        public const int SUPPORT_MIN_IDX = 0;
        public const int SUPPORT_DEF_IDX = 1;
        public const int SUPPORT_MAX_IDX = 2;

        /// <summary>
        /// Row indices into SUPPORT_MODELS_NAME, SUPPORT_MODELS_PROTOCOL and
        /// SUPPORT_MODELS_FIRMWARE. All three arrays must keep this order.
        /// </summary>
        public const int SUPPORT_MODEL_TALDAVO_NG_IDX = 0;
        public const int SUPPORT_MODEL_TALDAVO_SHIFT_IDX = 1;
        public const int SUPPORT_MODEL_TALDAVO_BT_IDX = 2;
        public const int SUPPORT_MODEL_TALDAVO_SHIFT_PTC_IDX = 3;
        public const int SUPPORT_MODEL_TALDAVO_MOTO_DRIVER_IDX = 4;
        public const int SUPPORT_MODEL_AD_DASH_IDX = 5;
        public const int SUPPORT_MODEL_ADZ_IDX = 6;
        /// <summary>
        /// Row count for the model tables. A new model needs its index, a name and a row in both
        /// version tables, with this count raised to match.
        /// </summary>
        public const int SUPPORT_MODELS_CANT = 7;

        
        public static String[] SUPPORT_MODELS_NAME = { ptcDevice.NAME_MODEL_TALDAVO_NG,
                                                       ptcDevice.NAME_MODEL_TALDAVO_SHIFT,
                                                       ptcDevice.NAME_MODEL_TALDAVO_BT,
                                                       ptcDevice.NAME_MODEL_TALDAVO_SHIFT_PTC,
                                                       ptcDevice.NAME_MODEL_TALDAVO_MOTO_DRIVER,
                                                       ptcDevice.NAME_MODEL_AD_DASH,
                                                       ptcDevice.NAME_MODEL_ADZ};
        //Valores mínimos y máximos de protocolo de intercambio
        public static float[][] SUPPORT_MODELS_PROTOCOL = { new float[] { 3.00f, 3.00f, 3.10f },         // Soportado para la serie taldavo NG.
                new float[] { 3.00f, 3.01f, 3.02f },       // Soportado para la serie taldavo SHIFT.
                new float[] { 4.00f, 4.00f, 4.00f },       // Soportado para la serie taldavo BT.
                new float[] { 3.02f, 3.02f, 3.02f },       // Soportado para la serie taldavo SHIFT PTC.
                new float[] { 5.00f, 5.00f, 5.00f },       // Soportado para la serie taldavo Driver.
                new float[] { 6.00f, 7.00f, 7.10f },       // Soportado para la serie AdDash.
                new float[] { 7.00f, 7.00f, 7.10f },       // Soportado para la serie AdZ.                    
        };

        //Valores mínimos y máximos de firmware soportado por taldavo       
        public static float[][] SUPPORT_MODELS_FIRMWARE = { new float[] { 5.00f, 7.02f, 7.99f },         // Soportado para la serie taldavo NG
                new float[] { 1.00f, 3.00f, 3.99f },       // Soportado para la serie taldavo SHIFT
                new float[] { 3.00f, 3.00f, 3.99f },       // Soportado para la serie taldavo BT.
                new float[] { 3.00f, 3.00f, 3.99f },       // Soportado para la serie taldavo SHIFT PTC.
                new float[] { 0.01f, 1.00f, 3.99f },       // Soportado para la serie taldavo Moto Driver.
                new float[] { 0.01f, 2.00f, 5.99f },       // Soportado para la serie AdDash.
                new float[] { 0.01f, 1.00f, 5.99f},        // Soportado para la serie AdZ.
        };

        //Versionado minimo para funcion de chequeo de modelo y firmware firmware
        public const float MODEL_FIRM_SHIFT_PTC_CONFIG_MIN = 3.10f;

        //Extensiones de archivo de informacion de calibracion, actualizador y programador
        public const String EXT_FILE_MIXIN_CALIB = ".clb";        //Archivo con información de calibración para mezcla.

        public const String EXT_FILE_INFO_GRAL = ".i5n";

        public const String EXT_FILE_CONFIG_NG = ".c5n";            // Nombre de la extencion del archivo de configuración.
        public const String EXT_FILE_CONFIG_SHIFT = ".c5s";         //Archivo de configuración slim.
        public const String EXT_FILE_CONFIG_BT = ".c8b";            //Archivo de configuración BT.
        public const String EXT_FILE_CONFIG_SHIFT_PTC = ".c5t";     //Archivo de configuración shift ptc.
        public const String EXT_FILE_CONFIG_MOTO_DRIVER = ".c8d";   //Archivo de configuración moto driver.
        public const String EXT_FILE_CONFIG_AD_DASH = ".cadsh";     //Archivo de configuración AdDash.


        // Extenciones de archivos Firmware.
        public const String EXT_FILE_FIRMWARE_NG = ".f5n";
        public const String EXT_FILE_FIRMWARE_NG_REV1 = ".f8n";                 // Rev1 NG.
        public const String EXT_FILE_FIRMWARE_SHIFT = ".f8s";
        public const String EXT_FILE_FIRMWARE_BT = ".f8b";
        public const String EXT_FILE_FIRMWARE_SHIFT_PTC = ".f8t";
        public const String EXT_FILE_FIRMWARE_MOTO_DRIVER = ".f8d";
        public const String EXT_FILE_FIRMWARE_AD_DASH = ".fadsh";
        public const String EXT_FILE_FIRMWARE_AD_DASH_F3 = ".fadsk";            // FIRM 3
        public const String EXT_FILE_FIRMWARE_AD_DASH_F4 = ".fadsr";            // FIRM 4
        public const String EXT_FILE_FIRMWARE_ADZ = ".fadz";



        public const String EXT_FILE_ADQ = ".pla";                    // Nombre de la extencion de archivos.
        public const String EXT_FILE_ADQ_ORIG = ".otc";            // Nombre de extencion .otc si es que son de OTM
        public const String EXT_FILE_ALARM_CNF = ".cca";            //Archivo de configuración de alarma.
        public const String EXT_FILE_CANBUS_CNF = ".ccc";           //Archivo de configuración canbus.
        public const String EXT_FILE_LISTCH_CNF = ".ctl";           //Archivo de configuración lista canales.
        public const String EXT_FILE_GEN_SIGNAL = ".gsl";           //Archivo de configuración generador de puslos.
        public const String EXT_FILE_GEN_MOTODRIVER = ".smd";       //Archivo de configuración generador de puslos moto driver.
        public const String EXT_FILE_GRAPHICS = ".bgph";            //Archivo de configuración graficos.
        public const String EXT_FILE_CATEGORY_PARAM = ".fgac";       //Archivo de configuración categorías parámetros.


        //Campo adicional codigo + version para todo archivo de configuración
        public const int TAM_ADDINFO_CNF_FILE_INI = 13;             //Tamaño del campo que mas desplaza, esto sirve para ser ubicados al inicio.
        /// <summary>
        /// Total size of the extra information block attached to files.
        /// </summary>
        public const int TAM_ADDINFO_FILE = 122;                    //Tamaño del campo adicional.

        public struct HeaderFiles
        {
            public String name;
            public String model;
            public String firmware;
            /// <summary>
            /// The 16-bit CRC that goes with the header fields, likely from CalculeCRC.
            /// </summary>
            public ushort crc;
        }

        public struct Logo
        {
            public byte logo;
            public String filename;
        }

        /**********************************************
         * Calibracion
         **********************************************/
        public enum CalibIdent
        {
            VIN = 0x00,                                 //Calibracion mediante entrada Vin + KEY_RED.
        }

        public struct CalibInfo                         //Estructura de calibracion.
        {
            public CalibIdent ident;                    //Identificador de calibracion.
            public float value;                         //Valor de calibracion.
        }

        /**********************************************
         * Lap Command 
         **********************************************/
        public enum ParamCmdLap
        {
            CLEAR = 0x01,                               //'b' - Comando Clear.
        }

        public struct CmdLap                            // Estructura de comando de vuelta.
        {
            public ParamCmdLap ident;                   // Identificador de comando.
            public Int32 value;                         // Valor del comando.
        }

        /**********************************************
         * Parámetros
         **********************************************/
        // v 7.02 comienza parametrización
        public enum ParamIdent                          //Identificador de parámetro.
        {
            LAP_REFERENCE = 0x00,                               // para identificar la vuelta de referencia.
        }

        public struct ParamInfo                            // Estructura de parámetros.
        {
            public ParamIdent ident;                        // Identificador de parámetros.
            public Int32 value;                             // Valor de parámetros.
        }


        /**********************************************
         * Estructura de intercambio básica
         **********************************************/

        public const UInt16 CRC_POLYNOM = 0x8408;

        /// <summary>
        /// Reflected CRC-16 with polynomial 0x8408: each byte is XORed into the low end, then
        /// shifted right eight times, XORing the polynomial whenever the bit shifted out was 1. The
        /// caller owns the seed: crc is read and updated in place, so several buffers can be
        /// chained into one checksum by passing the same variable. The method sets no initial value
        /// and applies no final XOR; any the frame needs must be done by the caller.
        /// </summary>
        public static void CalculeCRC(
           byte[] src_buf,
           int src_off,
           int src_tam,
           ref UInt16 crc)
        {
            // A zero or negative length leaves crc unchanged. src_off + src_tam must stay within
            // src_buf, otherwise the indexer throws IndexOutOfRangeException partway through and
            // crc is left half updated.
            if (src_tam > 0)
            {
                for (int idx = 0; idx < src_tam; idx++)
                {
                    // Only the low eight bits of crc receive the data byte; the high byte is
                    // untouched until the shifts move it down.
                    crc ^= src_buf[src_off + idx];

                    for (int j = 0; j < 8; j++)
                    {
                        //Si el bit menos sig. es 1, XOR con el polinomio
                        if ((crc & 0x1) > 0)
                        {
                            // The cast is needed because the shift and XOR produce an int. The
                            // high bit is always zero after the right shift, so the cast only
                            // narrows the type.
                            crc = (UInt16)((crc >> 1) ^ CRC_POLYNOM);
                        }
                        else
                        {
                            crc = (UInt16)(crc >> 1);//shift de a un bit
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Fixed frame overhead with no data fields. The widths listed add up to 12
        /// (2+2+1+1+1+1+4), not 17, so the remaining bytes are not explained by the list. Any check
        /// against this constant must use the value 17 itself.
        /// </summary>
        public const UInt16 PT_TAM_MIN = 17;            //Tamaño mínimo de una con n_msg = 2, dir = 2,
                                                  //g_cmd = 1, cmd = 1, flag_1, flag_2 = 1, crc = 4.
        public struct ProtocolField                     //Estructura de campos array de bytes.
        {
            public UInt16 tam;                          //Tamaño del campo.
            /// <summary>
            /// Not a pointer in C#: a reference to a byte array. tam gives the length that is used,
            /// which can be less than dato.Length.
            /// </summary>
            public byte[] dato;                         //Puntero al comienzo del campo.
        }

        /// <summary>
        /// Logical view of one frame. tam_data should equal the sum of campos[i].tam over the n_cmp
        /// fields. campos is a reference type, so copying this struct shares the field array.
        /// </summary>
        public struct Protocol                          //Estructura básica de intercambio de información.
        {
            public UInt16 n_msg;                        //Número de mensaje.
            public DirCodes dir;                        //Dirección del mensaje(R - W)
            public GroupCmdCodes g_cmd;                 //Manojo de coamndos.
            public byte cmd;                            //commandos.
            public FlagCodes flag_1;                    //FGalg de control de protocolo.
            public FlagCodes flag_2;                    //Extension de flag de control de protocolo.
            public UInt16 tam_data;                     //Tamaño de los datos acumulados de los campos.
            public byte n_cmp;                          //Número de campos asociados al mensaje.
            public ProtocolField[] campos;              //Puntero a los campos asociados al mensaje.
            /// <summary>
            /// CRC computed with CalculeCRC.
            /// </summary>
            public UInt16 crc;                          //CRC de los datos.
        }

        /// <summary>
        /// Fixed field widths on the wire. Longer values must be cut to fit, and shorter ones
        /// presumably padded, by the code that builds the frame.
        /// </summary>
        public const UInt16 PT_TAM_IDENT_CMP = 30;       //Tamaño maximo de trama de identificación de comportamiento.
        public const UInt16 PT_TAM_USERNAME = 16;       //Tamaño maximo de trama de identificación del usuario.
        public const UInt16 PT_TAM_PASSWORD = 12;       //Tamaño maximo de trama de identificación del password.
        public const UInt16 PT_TAM_SERIAL = 8;      //Tamaño maximo de trama de identificación del nro. de serie.
        public const UInt16 PT_TAM_NPLACA = 23;         //Tamaño maximo de trama de identificación de la placa.
        public const UInt16 PT_TAM_NAME_FILE_ADQ = 16;  // Tamaño del nombre de archivo de adquisición.
        public const UInt16 PT_TAM_CMP_FILE_LIST = 24;  // Tamaño de campo lista de archivos.

    }
}
