/*
 * Command identifiers stored as bytes; declared without values, they number from 0 in order, so
 * inserting a member shifts every later value.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Commands
{
    public enum TcpCommandType : byte
    {
        A_LG,
        A_LO,
        C_CC,
        C_DC,
        C_EV,
        C_FD,
        C_FL,
        C_ST,
        M_CC,
        P_PR,
        R_CI,
        R_DI,
        R_DR,
        R_DT,
        R_DE,
        R_DP,
        R_FL,
        R_LB,
        R_IN,
        R_RI,
        R_PR,
        R_MB,
        R_MC,
        R_VR,
        S_DR,
        S_FL,
        S_LB,
        S_DI,
        T_FD,
        T_OK,
        T_ER,
        X_NC,
        X_LO,
    }
}
