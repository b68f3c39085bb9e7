// TEMPORARY SCAFFOLD: declarations only, so the program compiles while the real classes are written.
// Each section is replaced by its real class; this file is deleted before landing.
using System;
using System.Windows.Forms;













