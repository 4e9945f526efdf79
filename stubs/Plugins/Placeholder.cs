// Stand-in for the plug-ins: placeholder until written.
