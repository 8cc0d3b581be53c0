/*
 * Serializable settings holder with a port name that defaults to COM1 and two flags, Free and
 * StopAtAlarm, each behind a plain property.
 */
using System;

[Serializable]
internal class Config
{
	private string port;
    private bool free;
    private bool stopAtAlarm;

    /// <summary>
    /// Free is not assigned here, so it keeps the default false.
    /// </summary>
    public Config()
    {
        port="COM1";
        stopAtAlarm=false;
   }
    public string Port
    {
    	get
    	{
    		return port;
    	}
    	set
    	{
    		port=value;
    	}
    }
    public bool Free
    {
    	get
    	{
    		return free;
    	}
    	set
    	{
    		free=value;
    	}
    }
    public bool StopAtAlarm
    {
    	get
    	{
    		return stopAtAlarm;
    	}
    	set
    	{
    		stopAtAlarm=value;
    	}
    }
}
