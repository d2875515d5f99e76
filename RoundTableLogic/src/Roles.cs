/*
 * Defines three roles, Master, Chairman and Participant, with values 0 to 2.
 */
namespace RoundTableLogic
{
    public enum Roles { Master, Chairman, Participant };
}
