<?xml version="1.0" encoding="utf-8"?>
<!-- Entry page of the Czech-English book: the same as the English-Czech one. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:import href="encs01.xsl"/>
</xsl:stylesheet>
