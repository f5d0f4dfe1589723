<?xml version="1.0" encoding="utf-8"?>
<!-- Entry page of a book (AppDataFormater.DataToXml): left block, right block (media,
     translations, phrases) and bottom block (grammar, theme picture, antonyms). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:template match="/DataToDisplay">
    <html>
      <head>
        <style type="text/css">
          body { font-family: sans-serif; font-size: 10pt; }
          .right { float: right; width: 30%; }
          .bottom { clear: both; }
          .marked { background-color: #ffff80; }
          .pron, .phrase-translation { color: #606060; }
          h3 { font-size: 10pt; margin: 6px 0 2px 0; }
        </style>
      </head>
      <body><xsl:apply-templates select="*"/></body>
    </html>
  </xsl:template>
  <!-- the book's headword is shown as H2 inside LEFT-BLOCK -->
  <xsl:template match="H"/>
  <xsl:template match="LEFT-BLOCK">
    <div class="left" style="float:left;width:68%">
      <xsl:if test="not(../RIGHT-BLOCK)"><xsl:attribute name="style">width:100%</xsl:attribute></xsl:if>
      <xsl:apply-templates/>
    </div>
  </xsl:template>
  <xsl:template match="RIGHT-BLOCK"><div class="right"><xsl:apply-templates/></div></xsl:template>
  <xsl:template match="BOTTOM-BLOCK"><div class="bottom"><xsl:apply-templates/></div></xsl:template>
  <xsl:template match="MEDIA-BLOCK|TRANSLATIONS-BLOCK|PHRASES-BLOCK|GRAMMAR-BLOCK|THEME-BLOCK|ANTONYMS-BLOCK">
    <div class="{name()}"><xsl:apply-templates/></div>
  </xsl:template>
  <xsl:template match="MEDIA-TITLE|TRANSLATIONS-TITLE|PHRASES-TITLE"><h3><xsl:apply-templates/></h3></xsl:template>
  <xsl:template match="H2"><h2><xsl:apply-templates/></h2></xsl:template>
  <xsl:template match="V"><span class="pron">[<xsl:apply-templates/>]</span></xsl:template>
  <xsl:template match="P|F|P-BLOCK|F-BLOCK|GN|GT|GK|GTK|AP|TV"><div><xsl:apply-templates/></div></xsl:template>
  <xsl:template match="PF|AT"><span class="phrase-translation"><xsl:apply-templates/></span></xsl:template>
  <xsl:template match="*[substring(name(), string-length(name()) - 6) = '-MARKED']">
    <span class="marked"><xsl:apply-templates/></span>
  </xsl:template>
  <xsl:template match="BR"><br/></xsl:template>
  <xsl:template match="TAB">&#160;&#160;&#160;&#160;</xsl:template>
  <xsl:template match="img"><xsl:copy-of select="."/></xsl:template>
</xsl:stylesheet>
